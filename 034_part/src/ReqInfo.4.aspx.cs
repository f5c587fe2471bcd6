/*
 * Turns a request type's task template into live tasks, suggests an assignee for a request, and
 * saves the user's tab layout for the analyst request page. CreateTasksFromTemplate works in two
 * passes. The first inserts a copy of every template task and records which new id belongs to
 * which template id. The second uses that map to rebuild dependency links between the copies, and
 * schedules and notifies the copies that depend on nothing. GetSuggestedUser fills the assigned-to
 * and group fields from site, end-user, request-type and auto-assignment settings.
 * tab_TabItemsMoved writes the new tab order into xmlForm and stores it through SaveXML.
 */
using System;
using System.Data;
using System.Collections;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Xml;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using galmedex;


public partial class Analyst_ReqInfo : System.Web.UI.Page
{
    /// <summary>
    /// Returns false only when the request id in ViewState is not numeric or the action column list
    /// cannot be read. It returns true when the type has no template tasks, and also when some
    /// inserts, updates or emails fail.
    /// </summary>
    private bool CreateTasksFromTemplate(string strReqTypeId)
    {
        // The new tasks are attached to the request whose id the page keeps in ViewState under
        // sys_request_id.
        string strReqId = ViewState["sys_request_id"].ToString();

        // The id is written straight into the SQL text below, so it must be numeric before any
        // insert is built.
        if (!LayUtil.IsNumeric(strReqId))
        {
            return false;
        }


        // Maps each template action id string to the id string of its inserted copy. The
        // dependency pass needs the complete map, so every insert has to run before any link is
        // made.
        Hashtable htActionIds = new Hashtable();

        // Each row is a template action, and its columns are copied by name into the new action.
        DataSet dsTasks = TaskDA.GetReqTypeTasks(strReqTypeId);

        if (dsTasks != null && dsTasks.Tables.Count > 0 && dsTasks.Tables[0].Rows.Count > 0)
        {
            // The column metadata (ColName, ColType) decides which fields are copied and whether a
            // value is sent as a DateTime or as text.
            DataSet dsCols = DataDesignDA.GetTblCol("action");

            if (dsCols == null || dsCols.Tables.Count <= 0 || dsCols.Tables[0].Rows.Count <= 0)
            {
                LayUtil.LogInfo(LayUtil.LogType.DatabaseError, "Create Tasks From Template", "Failed to get action table columns type", DateTime.Now);
                // With no column list no task can be copied, so the method stops before inserting
                // anything.
                return false;
            }

            //Insert actions
            foreach (DataRow action in dsTasks.Tables[0].Rows)
            {
                // A fresh command for each template task, so parameters from one insert never
                // carry over to the next.
                SqlCommand sqlCmd = new SqlCommand();
                sqlCmd.CommandText = "";
                sqlCmd.CommandType = CommandType.Text;

                StringBuilder sb1 = new StringBuilder();
                StringBuilder sb2 = new StringBuilder();

                // The column list and the VALUES list are built side by side and must stay in the
                // same order. sys_action_createdfrom is always NULL and sys_request_id is always
                // the current request.
                sb1.Append("INSERT INTO [action](sys_action_createdfrom, sys_request_id ");
                // The request id is concatenated rather than parameterised, which is why it is
                // checked as numeric at the top.
                sb2.Append(" VALUES(NULL, " + strReqId);

                foreach (DataRow drCol in dsCols.Tables[0].Rows)
                {
                    string colName = drCol["ColName"].ToString();

                    string colType = drCol["ColType"].ToString();

                    // These four columns are never copied, so the insert never sets the action id,
                    // dependency link, request type or schedule id.
                    if (colName == "sys_action_id"
                        || colName == "sys_actiondepends_id"
                        || colName == "sys_requesttype_id"
                        || colName == "sys_schedule_id")
                    {
                        continue;
                    }

                    string colValue = "";

                    // Indexing a DataRow by a column it lacks throws. Such a column is treated as
                    // empty, and so it is skipped.
                    try
                    {
                        colValue = action[colName].ToString();
                    }
                    catch (Exception)
                    {
                    }

                    // Empty values, including DBNull whose ToString is "", are left out of the
                    // insert altogether instead of being written as empty strings.
                    if (colValue == "")
                    {
                        continue;
                    }

                    sb1.Append(",");
                    sb1.Append(colName);

                    sb2.Append(",");
                    sb2.Append("@" + colName);

                    SqlParameter para = new SqlParameter();
                    para.ParameterName = "@" + colName;
                    para.Direction = ParameterDirection.Input;

                    // Values were turned into strings above, so DateTime columns are parsed back
                    // into DateTime values. Every other type is passed as a string for the server
                    // to convert.
                    if (colType == "DateTime")
                    {
                        para.Value = DateTime.Parse(colValue);
                    }
                    else
                    {
                        para.Value = colValue;
                    }

                    sqlCmd.Parameters.Add(para);
                }

                sb1.Append(")");
                sb2.Append(")");

                // Example with two copied columns: INSERT INTO [action](sys_action_createdfrom,
                // sys_request_id ,sys_actionpriority,sys_username) VALUES(NULL,
                // 42,@sys_actionpriority,@sys_username); SET @sys_inserted_action_id =
                // SCOPE_IDENTITY().
                sqlCmd.CommandText = sb1.Append(sb2.ToString()).ToString() + "; SET @sys_inserted_action_id = SCOPE_IDENTITY()";
                // Output parameter that receives the identity set by the same batch. It must be
                // added before the command runs.
                SqlParameter newIdParam = new SqlParameter("@sys_inserted_action_id", SqlDbType.BigInt);
                newIdParam.Direction = ParameterDirection.Output;
                sqlCmd.Parameters.Add(newIdParam);

                // The boolean from RunSqlCmd alone decides whether this template id gets a
                // mapping.
                if (LayUtilDA.RunSqlCmd(sqlCmd))
                {
                    // The copy's id is the identity value of this insert, returned in the same
                    // command.
                    string strA_Id = Convert.ToString(newIdParam.Value);

                    // Keyed by the template id so dependency rows, which hold template ids, can be
                    // turned into ids of the copies.
                    htActionIds.Add(action["sys_action_id"].ToString(), strA_Id);
                }
            }


            //depends on
            foreach (DataRow action in dsTasks.Tables[0].Rows)
            {
                string strOldActionId = action["sys_action_id"].ToString();

                // Every template task should have got a new id in the first pass; a task whose
                // insert failed has no entry here and is skipped.
                if (htActionIds[strOldActionId] == null)
                {
                    continue;
                }

                string strNewActionId = htActionIds[strOldActionId].ToString();

                // Dependency rows come from the template's links for the original task, not from
                // the copy.
                DataSet dsDepends = TaskDA.GetTemplateDependedAction(strOldActionId);

                if (dsDepends != null && dsDepends.Tables.Count > 0 && dsDepends.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow drDepend in dsDepends.Tables[0].Rows)
                    {
                        // The depended-on task has no copy in this run, so that link is dropped
                        // instead of pointing at a template action.
                        if (htActionIds[drDepend["sys_actiondependson_id"].ToString()] == null)
                        {
                            continue;
                        }

                        // Links the copy to the copy of the task it depends on, both given as new
                        // ids.
                        TaskDA.InsRealDpd(strNewActionId, htActionIds[drDepend["sys_actiondependson_id"].ToString()].ToString());
                    }
                }
                else
                {
                    //clear resolve, esclate1, esclate2, esclate3
                    //update actiondate live request
                    DataSet dsNew = RequestDA.GetActionById(strNewActionId);

                    // The copy is re-read so its priority, request id and assignee come from the
                    // row actually inserted. Only tasks with no template dependencies reach this
                    // branch.
                    if (dsNew != null && dsNew.Tables.Count > 0 && dsNew.Tables[0].Rows.Count > 0)
                    {
                        DataRow drAction = dsNew.Tables[0].Rows[0];

                        // One timestamp serves as the new action date and as the start of all four
                        // deadlines, so every deadline counts from the same moment.
                        DateTime dtActionDate = DateTime.Now;

                        SqlCommand sqlCmd = new SqlCommand();
                        sqlCmd.CommandText = "";
                        sqlCmd.CommandType = CommandType.Text;

                        StringBuilder sb1 = new StringBuilder();
                        StringBuilder sb2 = new StringBuilder();

                        // Each of the four deadline columns is appended below, either as a
                        // parameter or as NULL, so the UPDATE always sets all of them.
                        sb1.Append("UPDATE [action] SET sys_actiondate=@sys_actiondate ");

                        SqlParameter para = new SqlParameter();
                        para.ParameterName = "@sys_actiondate";
                        para.Direction = ParameterDirection.Input;
                        para.Value = dtActionDate;

                        sqlCmd.Parameters.Add(para);


                        //calculate time
                        string strPriority = drAction["sys_actionpriority"].ToString();

                        // With a blank priority there is no lookup, all four durations stay 0, and
                        // the four columns end up NULL.
                        DataSet dsPriority = null;
                        if (strPriority != "")
                        {
                            dsPriority = LibPriorityDA.GetPriorityInfo(strPriority);
                        }

                        double resolveDuration = 0.0;
                        double esc1Duration = 0.0;
                        double esc2Duration = 0.0;
                        double esc3Duration = 0.0;

                        // Hours are taken from the priority's first row. A blank or non-numeric
                        // value leaves that duration at 0, which means not set.
                        if (dsPriority != null && dsPriority.Tables.Count > 0 && dsPriority.Tables[0].Rows.Count > 0)
                        {
                            DataRow drPriority = dsPriority.Tables[0].Rows[0];

                            if (LayUtil.IsNumeric(drPriority["sys_resolvehours"].ToString()))
                            {
                                resolveDuration = double.Parse(drPriority["sys_resolvehours"].ToString());
                            }

                            if (LayUtil.IsNumeric(drPriority["sys_escalate1hours"].ToString()))
                            {
                                esc1Duration = double.Parse(drPriority["sys_escalate1hours"].ToString());
                            }

                            if (LayUtil.IsNumeric(drPriority["sys_escalate2hours"].ToString()))
                            {
                                esc2Duration = double.Parse(drPriority["sys_escalate2hours"].ToString());
                            }

                            if (LayUtil.IsNumeric(drPriority["sys_escalate3hours"].ToString()))
                            {
                                esc3Duration = double.Parse(drPriority["sys_escalate3hours"].ToString());
                            }
                        }

                        // The start time is passed on as text in the current culture's default
                        // date format.
                        string strStart = dtActionDate.ToString();

                        // LoadSus runs only when at least one duration is set, and before any
                        // GetDurationTime call that reads listSus.
                        if (resolveDuration != 0 || esc1Duration != 0 || esc2Duration != 0 || esc3Duration != 0)
                        {
                            LoadSus(drAction["sys_request_id"].ToString(), "", strStart);

                            if (resolveDuration != 0)
                            {
                                // Hours are turned into whole minutes, with any fraction cut off.
                                // For example 1.5 h becomes 90 minutes, 24 h becomes 1440 minutes,
                                // and 0.01 h becomes 0.6, which truncates to 0 minutes.
                                TimeSpan tsDuration = new TimeSpan(0, (int)(resolveDuration * 60), 0);

                                // GetDurationTime works out the end time from the start and
                                // duration, using listSus. An empty result means no end time, and
                                // the column is then set to NULL.
                                string strEndTime = RequestDA.GetDurationTime(strStart, tsDuration, listSus);

                                if (strEndTime != "")
                                {
                                    sb1.Append(", [sys_resolve]=@sys_resolve");

                                    para = new SqlParameter();
                                    para.ParameterName = "@sys_resolve";
                                    para.Direction = ParameterDirection.Input;
                                    para.Value = DateTime.Parse(strEndTime);

                                    sqlCmd.Parameters.Add(para);

                                }
                                else
                                {
                                    sb1.Append(", [sys_resolve]=NULL");
                                }
                            }
                            else
                            {
                                sb1.Append(", [sys_resolve]=NULL");
                            }

                            // First escalation follows the same rule as resolve: a nonzero
                            // duration becomes a computed end time, otherwise the column is NULL.
                            if (esc1Duration != 0)
                            {
                                TimeSpan tsDuration = new TimeSpan(0, (int)(esc1Duration * 60), 0);

                                string strEndTime = RequestDA.GetDurationTime(strStart, tsDuration, listSus);

                                if (strEndTime != "")
                                {
                                    sb1.Append(", [sys_escalate1]=@sys_escalate1");

                                    para = new SqlParameter();
                                    para.ParameterName = "@sys_escalate1";
                                    para.Direction = ParameterDirection.Input;
                                    para.Value = DateTime.Parse(strEndTime);

                                    sqlCmd.Parameters.Add(para);
                                }
                                else
                                {
                                    sb1.Append(", [sys_escalate1]=NULL");
                                }
                            }
                            else
                            {
                                sb1.Append(", [sys_escalate1]=NULL");
                            }

                            // Second escalation, same rule: a computed end time when the duration
                            // is nonzero and a time is returned, otherwise NULL.
                            if (esc2Duration != 0)
                            {
                                TimeSpan tsDuration = new TimeSpan(0, (int)(esc2Duration * 60), 0);
                                string strEndTime = RequestDA.GetDurationTime(strStart, tsDuration, listSus);

                                if (strEndTime != "")
                                {
                                    sb1.Append(", [sys_escalate2]=@sys_escalate2");

                                    para = new SqlParameter();
                                    para.ParameterName = "@sys_escalate2";
                                    para.Direction = ParameterDirection.Input;
                                    para.Value = DateTime.Parse(strEndTime);

                                    sqlCmd.Parameters.Add(para);
                                }
                                else
                                {
                                    sb1.Append(", [sys_escalate2]=NULL");
                                }
                            }
                            else
                            {
                                sb1.Append(", [sys_escalate2]=NULL");
                            }

                            // Third escalation, same rule as the others.
                            if (esc3Duration != 0)
                            {
                                TimeSpan tsDuration = new TimeSpan(0, (int)(esc3Duration * 60), 0);
                                string strEndTime = RequestDA.GetDurationTime(strStart, tsDuration, listSus);

                                if (strEndTime != "")
                                {
                                    sb1.Append(", [sys_escalate3]=@sys_escalate3");

                                    para = new SqlParameter();
                                    para.ParameterName = "@sys_escalate3";
                                    para.Direction = ParameterDirection.Input;
                                    para.Value = DateTime.Parse(strEndTime);

                                    sqlCmd.Parameters.Add(para);
                                }
                                else
                                {
                                    sb1.Append(", [sys_escalate3]=NULL");
                                }
                            }
                            else
                            {
                                sb1.Append(", [sys_escalate3]=NULL");
                            }
                        }
                        else
                        {
                            // The priority gives no hours at all, so all four deadlines are
                            // cleared.
                            sb1.Append(", [sys_resolve]=NULL");
                            sb1.Append(", [sys_escalate1]=NULL");
                            sb1.Append(", [sys_escalate2]=NULL");
                            sb1.Append(", [sys_escalate3]=NULL");
                        }

                        // The action to update is chosen by the id read back from the copied row.
                        sb1.Append(" WHERE [sys_action_id]=@sys_action_id");

                        para = new SqlParameter();
                        para.ParameterName = "@sys_action_id";
                        para.Direction = ParameterDirection.Input;
                        para.Value = drAction["sys_action_id"].ToString();

                        sqlCmd.Parameters.Add(para);

                        sqlCmd.CommandText = sb1.ToString();

                        // The result is not checked, and the assignment email below is sent
                        // whether or not the update succeeded.
                        LayUtilDA.RunSqlCmd(sqlCmd);


                        // The copy's sys_username is the assignee. Nobody is notified when it is
                        // blank, when the user has no email, or when the request id is not
                        // numeric.
                        string strAssignTo = drAction["sys_username"].ToString();

                        if (strAssignTo != "")
                        {
                            DataSet dsUser = UserDA.GetUserInfo(strAssignTo);

                            if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
                            {
                                string strEmail = dsUser.Tables[0].Rows[0]["sys_email"].ToString();

                                if (strEmail != "" && LayUtil.IsNumeric(drAction["sys_request_id"].ToString()))
                                {
                                    // Sends the action_assign_notify mail. GetReqActionMailCmd
                                    // gives the command that selects this new action for the mail
                                    // content.
                                    LayUtil.SendOutEmail(Application, "action_assign_notify", strEmail, strAssignTo, "", "request", drAction["sys_request_id"].ToString(), "", RequestDA.GetReqActionMailCmd(strNewActionId));
                                }
                            }
                        }
                    }
                }


            }
        }

        // Reached only when the request id is numeric and either the type has no template tasks or
        // the action column list was read.
        return true;
    }

    /// <summary>
    /// Reloads the default escalation times, then asks for confirmation when the chosen request
    /// type differs from the one stored in ViewState and that type has template tasks.
    /// </summary>
    protected void imgLdDefEsc_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        LoadDefEscTime();

        // htCtrl holding sys_requesttype_id means the request type field is on the form. The
        // ViewState value is the type the request had before this change.
        if (htCtrl["sys_requesttype_id"] != null && ViewState["sys_requesttype_id"].ToString() != GetUserInputText("sys_requesttype_id"))
        {
            DataSet dsTasks = TaskDA.GetReqTypeTasks(GetUserInputText("sys_requesttype_id"));

            if (dsTasks != null && dsTasks.Tables.Count > 0 && dsTasks.Tables[0].Rows.Count > 0)
            {
                // The decline link goes back to the URL kept in ViewState under PostConfirmURL.
                hlNoTaskTemplate.NavigateUrl = ViewState["PostConfirmURL"].ToString();
                // The warning text is built from the application's configured terms for request
                // type and action.
                lbTaskTemplateMsg.Text = "The selected " + Application["apprequesttypeterm"] + " will replace all current " + Application["appactionterm"] + "s with the predefined " + Application["appactionterm"] + " Template. Please confirm.";

                // Setting the dialog state to Normal is what makes the confirmation dialog appear.
                this.dialogTaskTemplate.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            }
        }
    }

    /// <summary>
    /// Picks an assignee and group in order of precedence: the fixed spec setting or the existing
    /// hidden value, then the request type's assign type, then the auto-assign mode. Results go to
    /// both the hidden fields and the visible text boxes.
    /// </summary>
    private void GetSuggestedUser()
    {
        Control container = this.phCtrls;

        string siteUser = "";

        string eclientUser = "";

        // Site id and end-user id come from hidden fields and are only looked up when they are
        // non-empty.
        string strSiteId = sys_siteidH.Text;
        string strReqEid = sys_eusernameH.Text;

        if (strSiteId != "")
        {
            DataSet dsSites = UserDA.GetSitesById(strSiteId);

            if (dsSites != null && dsSites.Tables.Count > 0 && dsSites.Tables[0].Rows.Count > 0)
            {
                // The site's user is the candidate for assign type 1.
                siteUser = dsSites.Tables[0].Rows[0]["sys_site_username"].ToString();
            }
        }

        if (strReqEid != "")
        {
            DataSet dsUsers = EUserDA.GetDeptByEUser(strReqEid);

            if (dsUsers != null && dsUsers.Tables.Count > 0 && dsUsers.Tables[0].Rows.Count > 0)
            {
                // The end user's department user is the candidate for assign type 2.
                eclientUser = dsUsers.Tables[0].Rows[0]["sys_eclient_username"].ToString();
            }
        }

        //Auto Populate Assigned To
        if (SysDA.GetSettingValue("appautopopulateassignedto", Application) == "spec")
        {
            // The spec setting overwrites whatever the hidden assignee field already held.
            sys_assignedtoH.Text = SysDA.GetSettingValue("appautopopulateassignedtospec", Application);
        }

        string strUser = sys_assignedtoH.Text;
        string strGrp = sys_assignedtoanalgroupH.Text;

        string strReqTypeId = GetUserInputText("sys_requesttype_id");

        // Request type rules apply only when nobody is assigned yet.
        if (strUser == "")
        {
            //By Request Type
            DataSet dsRequestType = RequestDA.GetReqTypeById(strReqTypeId);

            if (dsRequestType != null && dsRequestType.Tables.Count > 0 && dsRequestType.Tables[0].Rows.Count > 0)
            {
                DataRow drRequestType = dsRequestType.Tables[0].Rows[0];

                string assignType = drRequestType["sys_requesttype_assigntype"].ToString();

                // Assign type 1 takes the site user and 2 the department user. Type 3 takes the
                // user named on the request type, and any other value leaves the assignee empty.
                if (assignType == "1")
                {
                    strUser = siteUser;
                }
                else if (assignType == "2")
                {
                    strUser = eclientUser;
                }
                else if (assignType == "3")
                {
                    strUser = drRequestType["sys_requesttype_assignto"].ToString();
                }
            }
        }

        // Still nobody assigned, so the auto-assign mode setting, compared in lower case, decides
        // what happens next.
        if (strUser == "")
        {
            //By Auto Assignments
            string autoassignenduserrequest = SysDA.GetSettingValue("appautoassignenduserrequest", Application).ToLower();
            // Compared exactly with "true", so a value in another case does not limit suggestions
            // to the site.
            string autoassigncontraintosite = SysDA.GetSettingValue("appautoassigncontraintosite", Application);


            // Maps each request type id to its parent id, so a search can move up the type tree
            // when a type has no suggestion.
            Hashtable htReqTypes = new Hashtable();

            DataSet dsReqTypes = RequestDA.GetReqTypeList();

            if (dsReqTypes != null && dsReqTypes.Tables.Count > 0)
            {
                foreach (DataRow drReqType in dsReqTypes.Tables[0].Rows)
                {
                    htReqTypes.Add(drReqType["sys_requesttype_id"].ToString(), drReqType["sys_requesttypeparent_id"].ToString());
                }
            }

            // Asks for the preferred user of the type, then of each parent in turn. Example: type
            // 12 with parent 5, whose parent is "": 12 is tried, then 5, then the loop ends
            // because the id is "". A type missing from the map stops the search.
            if (autoassignenduserrequest == "preference load balancing")
            {
                string strReqTypeId1 = strReqTypeId;

                while (strReqTypeId1 != "" && strUser == "")
                {
                    if (strSiteId != "" && autoassigncontraintosite == "true")
                    {
                        strUser = UserDA.GetReqTypeSuggestedUserSiteRes(strReqTypeId1, strSiteId);
                    }
                    else
                    {
                        strUser = UserDA.GetReqTypeSuggestedUser(strReqTypeId1);
                    }

                    if (strUser != "")
                    {
                        break;
                    }
                    else
                    {
                        if (htReqTypes[strReqTypeId1] != null)
                        {
                            strReqTypeId1 = htReqTypes[strReqTypeId1].ToString();
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                // General load balancing is a fallback only when the skills constraint setting is
                // exactly "false".
                if (strUser == "" && SysDA.GetSettingValue("appautoassigncontrainskills", Application) == "false")
                {
                    if (strSiteId != "" && autoassigncontraintosite == "true")
                    {
                        strUser = UserDA.GetLoadSuggestedUserSiteRes(strSiteId);
                    }
                    else
                    {
                        //Load balancing Request

                        //1. Assignment Group
                        //2. Last Assignment
                        //3. Number of Assigned
                        //4. Number of logged in
                        strUser = UserDA.GetLoadSuggestedUser();
                    }
                }
            }
            else if (autoassignenduserrequest == "load balancing")
            {
                //Load balancing Request

                //1. Assignment Group
                //2. Last Assignment
                //3. Number of Assigned
                //4. Number of logged in

                if (strSiteId != "" && autoassigncontraintosite == "true")
                {
                    strUser = UserDA.GetLoadSuggestedUserSiteRes(strSiteId);
                }
                else
                {
                    strUser = UserDA.GetLoadSuggestedUser();
                }
            }

            // The group modes are checked in a separate if, but each mode string matches only one
            // branch. The group search runs only when no group was already given.
            if (autoassignenduserrequest == "preference load balancing group")
            {
                string strReqTypeId1 = strReqTypeId;

                // Same walk up the parents as the user search, ending on a found group, an empty
                // parent or an unknown type.
                while (strReqTypeId1 != "" && strGrp == "")
                {
                    if (strSiteId != "" && autoassigncontraintosite == "true")
                    {
                        strGrp = UserDA.GetReqTypeSuggestedGrpSiteRes(strReqTypeId1, strSiteId);
                    }
                    else
                    {
                        strGrp = UserDA.GetReqTypeSuggestedGrp(strReqTypeId1);
                    }

                    if (strGrp != "")
                    {
                        break;
                    }
                    else
                    {
                        if (htReqTypes[strReqTypeId1] != null)
                        {
                            strReqTypeId1 = htReqTypes[strReqTypeId1].ToString();
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                // The group fallback also applies only when the skills constraint setting is
                // exactly "false".
                if (strGrp == "" && SysDA.GetSettingValue("appautoassigncontrainskills", Application) == "false")
                {
                    if (strSiteId != "" && autoassigncontraintosite == "true")
                    {
                        strGrp = UserDA.GetLoadSuggestedGrpSiteRes(strSiteId);
                    }
                    else
                    {
                        //Load balancing Request

                        //1. Assignment Group
                        //2. Last Assignment
                        //3. Number of Assigned
                        //4. Number of logged in

                        strGrp = UserDA.GetLoadSuggestedGrp();
                    }
                }
            }
            else if (autoassignenduserrequest == "load balancing group")
            {
                //Load balancing Request

                //1. Assignment Group
                //2. Last Assignment
                //3. Number of Assigned
                //4. Number of logged in

                if (strSiteId != "" && autoassigncontraintosite == "true")
                {
                    strGrp = UserDA.GetLoadSuggestedGrpSiteRes(strSiteId);
                }
                else
                {
                    strGrp = UserDA.GetLoadSuggestedGrp();
                }
            }
        }


        // The visible text boxes are found by "text" plus the child name of each field. They are
        // null when the field is not on the form, and then only the hidden fields are set.
        TextBox dpUser = (TextBox)container.FindControl("text" + htChildName["sys_assignedto"]);
        TextBox dpGrp = (TextBox)container.FindControl("text" + htChildName["sys_assignedtoanalgroup"]);

        // When a user was found, that user's default group replaces any suggested group. The group
        // is cleared if the user has none.
        if (strUser != "")
        {
            DataSet dsGrp = UserDA.GetUserGrpsDef(strUser);

            if (dsGrp != null && dsGrp.Tables.Count > 0 && dsGrp.Tables[0].Rows.Count > 0)
            {
                strGrp = dsGrp.Tables[0].Rows[0]["sys_analgroup"].ToString();
            }
            else
            {
                strGrp = "";
            }

            if (dpUser != null)
            {
                dpUser.Text = strUser;
            }
            sys_assignedtoH.Text = strUser;

            if (dpGrp != null)
            {
                dpGrp.Text = strGrp;
            }
            sys_assignedtoanalgroupH.Text = strGrp;
        }
        else
        {
            // Only a group was found: the group fields are filled and the assignee fields are left
            // as they were.
            if (strGrp != "")
            {
                if (dpGrp != null)
                {
                    dpGrp.Text = strGrp;
                }
                sys_assignedtoanalgroupH.Text = strGrp;
            }
        }
    }

    /// <summary>
    /// After the tabs are reordered, every form element shown on a tab gets a new ontaborder, and
    /// the form XML is saved.
    /// </summary>
    private void tab_TabItemsMoved(object sender, EventArgs e)
    {
        Infragistics.Web.UI.LayoutControls.WebTab tab = (Infragistics.Web.UI.LayoutControls.WebTab)sender;

        foreach (XmlElement elem in xmlForm.DocumentElement.ChildNodes)
        {
            if (LayUtil.GetAttribute(elem, "ontab") == "true")
            {
                foreach (Infragistics.Web.UI.LayoutControls.ContentTabItem item in tab.Tabs)
                {
                    // A tab is matched to its form element by comparing the tab's ImageAltText
                    // with the element name.
                    if (item.ImageAltText == elem.Name)
                    {
                        // htTabOrders is keyed by position as a string and gives the order value
                        // for that slot. When VisibleIndex is outside its range, the tab's Index
                        // is used as the key.
                        if (item.VisibleIndex >= 0 && item.VisibleIndex < htTabOrders.Count )
                        {
                            LayUtil.SetAttribute(elem, "ontaborder", htTabOrders[item.VisibleIndex.ToString()].ToString());
                        }
                        else
                        {
                            LayUtil.SetAttribute(elem, "ontaborder", htTabOrders[item.Index.ToString()].ToString());
                        }
                    }
                }
            }
        }

        // The save result is not used by this handler.
        SaveXML();
    }


    /// <summary>
    /// Stores the form XML for the session user and strReqClass. Link type "1" saves the
    /// spawned-request layout and any other value saves the normal request layout, and the saver's
    /// result is returned.
    /// </summary>
    private bool SaveXML()
    {
        if (strReqLinkType == "1")
        {
            return FormDesignerBR.SaveUserSpawnReqForm(Session["User"].ToString(), strReqClass, xmlForm.InnerXml);
        }
        else
        {
            return FormDesignerBR.SaveUserReqForm(Session["User"].ToString(), strReqClass, xmlForm.InnerXml);
        }
    }
}
