/*
 * Handles three jobs on the request page: confirming a request type's task template, copying that
 * template into real actions, and picking a suggested assignee and analyst group.
 * imgLdDefEsc_Click opens a confirmation dialog when the request type has changed and its template
 * has tasks. CreateTasksFromTemplate then works in two passes over the template rows. The first
 * pass inserts one [action] row per task and maps each template id to its new id. The second pass
 * copies dependencies, or, for tasks without dependencies, sets the action date, deadlines and
 * assignment email. GetSuggestedUser fills the assignee and group boxes, and tab_TabItemsMoved
 * stores a new tab order in xmlForm and saves it through SaveXML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using ASP;
using Infragistics.Web.UI.GridControls;
using AjaxControlToolkit;
using Telerik.Web.UI;

public partial class Analyst_ReqInfo : System.Web.UI.Page
{
    /// <summary>
    /// Form layout document. tab_TabItemsMoved walks its top-level elements and SaveXML stores its
    /// InnerXml, so it must already hold a document element before a tab move is handled.
    /// </summary>
    public XmlDocument xmlForm = new XmlDocument();
    /// <summary>
    /// Maps a field name to the suffix of its visible textbox ID in phCtrls, as in "text" + suffix.
    /// A missing key yields null, so the lookup ID becomes just "text".
    /// </summary>
    public Hashtable htChildName = new Hashtable();
    /// <summary>
    /// Runs LoadDefEscTime first, then checks whether the request type input differs from the type
    /// held in ViewState. Only a changed type whose template has at least one task opens the
    /// confirmation dialog.
    /// </summary>
    protected void imgLdDefEsc_Click(object sender, ImageClickEventArgs e)
    {
        LoadDefEscTime();

        // The request type field is read only when htCtrl has an entry for it.
        if (htCtrl["sys_requesttype_id"] != null)
        {
            // ViewState["sys_request type"] is a precondition: ViewState["sys_requesttype_id"]
            // must be set here, because it is converted to a string without a null check.
            if (ViewState["sys_requesttype_id"].ToString() != GetUserInputText("sys_requesttype_id"))
            {
                // An empty or missing template result leaves the dialog closed, so choosing that
                // type asks for no confirmation.
                DataSet dsTasks = TaskDA.GetReqTypeTasks(GetUserInputText("sys_requesttype_id"));
                if (dsTasks != null && dsTasks.Tables.Count > 0 && dsTasks.Tables[0].Rows.Count > 0)
                {
                    // The dialog's decline link goes to the URL stored in
                    // ViewState["PostConfirmURL"].
                    hlNoTaskTemplate.NavigateUrl = ViewState["PostConfirmURL"].ToString();
                    // The message is built from application-level terms, so the wording follows
                    // whatever is configured for request types and actions.
                    lbTaskTemplateMsg.Text = "The selected " + Application["apprequesttypeterm"] + " will replace all current " + Application["appactionterm"] + "s with the predefined " + Application["appactionterm"] + " Template. Please confirm.";
                    dialogTaskTemplate.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
                }
            }
        }
    }

    /// <summary>
    /// Returns false only when the request id in ViewState is not numeric or the action column list
    /// cannot be read. It returns true in every other case, including an empty template or inserts
    /// that fail. The current request id is taken from ViewState, not from the argument.
    /// </summary>
    private bool CreateTasksFromTemplate(string strReqTypeId)
    {
        // Get the request id first
        string reqId = ViewState["sys_request_id"].ToString();

        // The id passes this numeric check before it is concatenated straight into the VALUES
        // clause below.
        if (!LayUtil.IsNumeric(reqId))
        {
            return false;
        }

        // Maps each template action id to the id of the action inserted for it. The second pass
        // uses it to remap dependencies.
        Hashtable htTemplate = new Hashtable();

        // Each row is one template task, and its columns are read under the same names as the
        // [action] table columns.
        DataSet ds = TaskDA.GetReqTypeTasks(strReqTypeId);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) 
        {
            //get a list of action table columns
            DataSet dsCol = DataDesignDA.GetTblCol("action");
            // Without the column list no INSERT can be built, so the failure is logged and nothing
            // is inserted.
            if (dsCol == null || dsCol.Tables.Count <= 0 || dsCol.Tables[0].Rows.Count <= 0)
            {
                LayUtil.LogInfo(LayUtil.LogType.VALIDATION, "Create Tasks From Template", "Failed to get action table columns type",DateTime.Now);
                return false;
            }

            // do a loop to insert new records into Actions
            foreach (DataRow dr in ds.Tables[0].Rows)
            { 
                // A new command is built for each template row, so its parameters never carry over
                // from the previous task.
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "";
                cmd.CommandType = CommandType.Text;
                StringBuilder sb = new StringBuilder();
                StringBuilder sbv = new StringBuilder();
                // sys_action_createdfrom is always NULL, and sys_request_id is always the current
                // request, whatever the template row holds.
                sb.Append("INSERT INTO [action](sys_action_createdfrom, sys_request_id ");
                sbv.Append(" VALUES(NULL, " + reqId);

                // Only columns that have a non-empty value in the template row are added. For
                // example, a row with sys_actionpriority "2" and an empty sys_username gives
                // "INSERT INTO [action](sys_action_createdfrom, sys_request_id
                // ,sys_actionpriority) VALUES(NULL, 15,@sys_actionpriority)".
                foreach (DataRow drCol in dsCol.Tables[0].Rows)
                {
                    string strCol = drCol["ColName"].ToString();
                    string strType = drCol["ColType"].ToString();
                    if (strCol == "sys_action_id" || strCol == "sys_actiondepends_id" || strCol == "sys_requesttype_id" || strCol == "sys_schedule_id")
                    {
                        continue; // original do not have these columns; request_id needs to be modified
                    }
                    string strValue = "";
                    // A column the template row lacks throws on lookup; the value then stays ""
                    // and the column is left out.
                    try
                    {
                        strValue = dr[strCol].ToString();
                    }
                    catch (Exception)
                    {
                    }

                    // Empty values are left out of both the column list and the VALUES list, so
                    // the two lists stay aligned.
                    if (strValue != "")
                    {
                        sb.Append(",");
                        sb.Append(strCol);
                        sbv.Append(",");
                        sbv.Append("@" + strCol);

                        SqlParameter col = new SqlParameter();
                        col.ParameterName = "@" + strCol;
                        col.Direction = ParameterDirection.Input;
                        
                        // Columns typed "DateTime" are parsed into DateTime values. Every other
                        // type is sent as a string.
                        if (strType == "DateTime")
                        {
                            col.Value = DateTime.Parse(strValue);
                        }
                        else
                        {
                            col.Value = strValue;
                        }

                        cmd.Parameters.Add(col);
                    }
                }

                sb.Append(")");
                sbv.Append(")");
                // SCOPE_IDENTITY runs in the same batch, so the output parameter receives the
                // identity created by this insert.
                cmd.CommandText = sb.Append(sbv.ToString()).ToString() + "; SET @sys_inserted_action_id = SCOPE_IDENTITY()";
                SqlParameter newIdParam = new SqlParameter("@sys_inserted_action_id", SqlDbType.BigInt);
                newIdParam.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(newIdParam);

                if (LayUtilDA.RunSqlCmd(cmd))
                {
                    // The new id is the identity value produced by this insert, returned in the
                    // same command.
                    string newActionId = Convert.ToString(newIdParam.Value);
                    // Hashtable.Add throws if the same template action id appears twice, so
                    // template ids must be unique within the result.
                    htTemplate.Add(dr["sys_action_id"].ToString(), newActionId);
                }
            }

            //the creation is complete, need to return and create the depends and update the dependsontext and dependsonref
            DateTime createDate = DateTime.Now;
            // Runs only after every insert has finished, so each dependency target that was
            // inserted already has its new id in htTemplate.
            foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
            {
                string tplActionId = dr["sys_action_id"].ToString();
                // A task whose insert failed has no entry in the map and is skipped.
                if (htTemplate[tplActionId] == null)
                {
                    continue;
                }
                string realActionId = htTemplate[tplActionId].ToString();

                //get a list of dependency
                DataSet dsDep = TaskDA.GetTemplateDependedAction(tplActionId);
                // A task with template dependencies gets each dependency copied with both ends
                // remapped to real ids. Dates and email are skipped for such a task.
                if (dsDep != null && dsDep.Tables.Count > 0 && dsDep.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow drDep in dsDep.Tables[0].Rows)
                    {
                        // A dependency on a task that was not inserted in this call is dropped.
                        if (htTemplate[drDep["sys_actiondependson_id"].ToString()] == null)
                        {
                            continue;
                        }
                        TaskDA.InsRealDpd(realActionId, htTemplate[drDep["sys_actiondependson_id"].ToString()].ToString());
                    }
                }
                else
                {
                    //get the action information
                    DataSet dsTask = RequestDA.GetActionById(realActionId);
                    // Only tasks with no template dependency reach this branch. They are re-read
                    // from the database so the update uses stored values such as priority and
                    // assignee.
                    if (dsTask != null && dsTask.Tables.Count > 0 && dsTask.Tables[0].Rows.Count > 0)
                    {
                        DataRow drTask = dsTask.Tables[0].Rows[0];

                        //set the date to now
                        DateTime actdate = DateTime.Now;

                        SqlCommand cmd = new SqlCommand();
                        cmd.CommandText = "";
                        cmd.CommandType = CommandType.Text;
                        StringBuilder sb = new StringBuilder();
                        StringBuilder sbv = new StringBuilder();

                        // The SET clause always starts with sys_actiondate, so each clause
                        // appended after it can begin with ", ".
                        sb.Append("UPDATE [action] SET sys_actiondate=@sys_actiondate ");

                        SqlParameter c1 = new SqlParameter();
                        c1.ParameterName = "@sys_actiondate";
                        c1.Direction = ParameterDirection.Input;
                        c1.Value = actdate;
                        cmd.Parameters.Add(c1);

                        //get the resolve/escalate time                        
                        string actpriority = drTask["sys_actionpriority"].ToString();
                        DataSet dsPri = null; 
                        // An empty priority skips the lookup, which leaves all four hour values at
                        // zero.
                        if (actpriority != "") {
                            dsPri = LibPriorityDA.GetPriorityInfo(actpriority);
                        }
                        // Zero means no deadline is configured, and that column is written as
                        // NULL.
                        double intPriResolve = 0.0;
                        double intPriEsc1 = 0.0;
                        double intPriEsc2 = 0.0;
                        double intPriEsc3 = 0.0;
                        if (dsPri != null && dsPri.Tables.Count > 0 && dsPri.Tables[0].Rows.Count > 0)
                        {
                            DataRow drPri = dsPri.Tables[0].Rows[0];
                            // A value that is not numeric is treated as zero, which also gives
                            // NULL.
                            if (LayUtil.IsNumeric(drPri["sys_resolvehours"].ToString()))
                            {
                                intPriResolve = Double.Parse(drPri["sys_resolvehours"].ToString());
                            }
                            if (LayUtil.IsNumeric(drPri["sys_escalate1hours"].ToString()))
                            {
                                intPriEsc1 = Double.Parse(drPri["sys_escalate1hours"].ToString());
                            }
                            if (LayUtil.IsNumeric(drPri["sys_escalate2hours"].ToString()))
                            {
                                intPriEsc2 = Double.Parse(drPri["sys_escalate2hours"].ToString());
                            }
                            if (LayUtil.IsNumeric(drPri["sys_escalate3hours"].ToString()))
                            {
                                intPriEsc3 = Double.Parse(drPri["sys_escalate3hours"].ToString());
                            }
                        }


                        // The action date as a string is the start point passed to GetDurationTime
                        // for every deadline.
                        string replabsedata = actdate.ToString();
                        // When any of the four hour values is non-zero, LoadSus is called for the
                        // task's request first, and listSus is then passed to each GetDurationTime
                        // call. When all four are zero, every deadline column is set to NULL.
                        if (intPriResolve != 0.0 || intPriEsc1 != 0.0 || intPriEsc2 != 0.0 || intPriEsc3 != 0.0)
                        {
                            //get the list of time status
                            LoadSus(drTask["sys_request_id"].ToString(), "", replabsedata);

                            if (intPriResolve != 0.0)
                            {
                                // Hours are turned into whole minutes with the fraction cut off.
                                // For example, 1.5 hours gives 90 minutes (1:30), while 0.01 hours
                                // gives 0.6, which becomes 0 minutes.
                                TimeSpan dts = new TimeSpan(0, (int)(intPriResolve * 60), 0);                                
                                // An empty string from GetDurationTime writes NULL. Any other
                                // result is parsed as a DateTime and bound as a parameter.
                                string dt = RequestDA.GetDurationTime(replabsedata, dts, listSus);
                                if (dt != "")
                                {
                                    sb.Append(", [sys_resolve]=@sys_resolve");
                                    SqlParameter c2 = new SqlParameter();
                                    c2.ParameterName = "@sys_resolve";
                                    c2.Direction = ParameterDirection.Input;
                                    c2.Value = DateTime.Parse(dt);
                                    cmd.Parameters.Add(c2);
                                }
                                else
                                {
                                    sb.Append(", [sys_resolve]=NULL");
                                }
                            }
                            else
                            {
                                sb.Append(", [sys_resolve]=NULL");
                            }

                            // First escalation level: same steps as the resolve time, using the
                            // escalate1 hours.
                            if (intPriEsc1 != 0.0)
                            {
                                TimeSpan dts = new TimeSpan(0, (int)(intPriEsc1 * 60), 0);
                                string dt = RequestDA.GetDurationTime(replabsedata, dts, listSus);
                                if (dt != "")
                                {
                                    sb.Append(", [sys_escalate1]=@sys_escalate1");
                                    SqlParameter c2 = new SqlParameter();
                                    c2.ParameterName = "@sys_escalate1";
                                    c2.Direction = ParameterDirection.Input;
                                    c2.Value = DateTime.Parse(dt);
                                    cmd.Parameters.Add(c2);
                                }
                                else
                                {
                                    sb.Append(", [sys_escalate1]=NULL");
                                }
                            }
                            else
                            {
                                sb.Append(", [sys_escalate1]=NULL");
                            }

                            // Second escalation level, calculated the same way from the escalate2
                            // hours.
                            if (intPriEsc2 != 0.0)
                            {
                                TimeSpan dts = new TimeSpan(0, (int)(intPriEsc2 * 60), 0);
                                string dt = RequestDA.GetDurationTime(replabsedata, dts, listSus);
                                if (dt != "")
                                {
                                    sb.Append(", [sys_escalate2]=@sys_escalate2");
                                    SqlParameter c2 = new SqlParameter();
                                    c2.ParameterName = "@sys_escalate2";
                                    c2.Direction = ParameterDirection.Input;
                                    c2.Value = DateTime.Parse(dt);
                                    cmd.Parameters.Add(c2);
                                }
                                else
                                {
                                    sb.Append(", [sys_escalate2]=NULL");
                                }
                            }
                            else
                            {
                                sb.Append(", [sys_escalate2]=NULL");
                            }

                            // Third escalation level, calculated the same way from the escalate3
                            // hours.
                            if (intPriEsc3 != 0.0)
                            {
                                TimeSpan dts = new TimeSpan(0, (int)(intPriEsc3 * 60), 0);
                                string dt = RequestDA.GetDurationTime(replabsedata, dts, listSus);
                                if (dt != "")
                                {
                                    sb.Append(", [sys_escalate3]=@sys_escalate3");
                                    SqlParameter c2 = new SqlParameter();
                                    c2.ParameterName = "@sys_escalate3";
                                    c2.Direction = ParameterDirection.Input;
                                    c2.Value = DateTime.Parse(dt);
                                    cmd.Parameters.Add(c2);
                                }
                                else
                                {
                                    sb.Append(", [sys_escalate3]=NULL");
                                }
                            }
                            else
                            {
                                sb.Append(", [sys_escalate3]=NULL");
                            }                            
                        }
                        else
                        {
                            // No hours are configured for the priority, so all four deadline
                            // columns are cleared.
                            sb.Append(", [sys_resolve]=NULL");                                                
                            sb.Append(", [sys_escalate1]=NULL");
                            sb.Append(", [sys_escalate2]=NULL");
                            sb.Append(", [sys_escalate3]=NULL");
                        }
                        
                        // The target row is chosen by the action id re-read from the database,
                        // which equals realActionId.
                        sb.Append(" WHERE [sys_action_id]=@sys_action_id");
                        SqlParameter c3 = new SqlParameter();
                        c3.ParameterName = "@sys_action_id";
                        c3.Direction = ParameterDirection.Input;
                        c3.Value = drTask["sys_action_id"].ToString();
                        cmd.Parameters.Add(c3);

                        cmd.CommandText = sb.ToString();

                        // The update result is not checked, so the email below is sent even if
                        // this update does not apply.
                        LayUtilDA.RunSqlCmd(cmd);



                        //mail the assignment
                        //email Primary user                        
                        string user = drTask["sys_username"].ToString();
                        // Mail goes out only when the task has an assignee, that user has a
                        // non-empty email address and the request id is numeric. It uses the
                        // "action_assign_notify" template with the mail command built for the new
                        // action.
                        if (user != "")
                        {
                            DataSet dsUser = UserDA.GetUserInfo(user);
                            if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
                            {
                                string emailAddr = dsUser.Tables[0].Rows[0]["sys_email"].ToString();
                                if (emailAddr != "")
                                {
                                    if (LayUtil.IsNumeric(drTask["sys_request_id"].ToString()))
                                    {
                                        //email action assigned TO
                                        LayUtil.SendOutEmail(Application, "action_assign_notify", emailAddr,
                                            user, "", "request", drTask["sys_request_id"].ToString(),
                                            "", RequestDA.GetReqActionMailCmd(realActionId));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        
        // Returns true even when some inserts, updates or emails did nothing.
        return true;
    }

    /// <summary>
    /// Tries sources in a fixed order: a fixed user from settings, then the request type's assign
    /// rule, then the configured auto-assign mode. It writes the result to the visible textboxes in
    /// phCtrls when they exist, and always to the hidden boxes. Each later step runs only while the
    /// assignee is still empty.
    /// </summary>
    private void GetSuggestedUser()
    {
        Control ph = phCtrls;
        string siteuser = "";
        string eclientuser = "";
        // Site and end-user names come from hidden boxes, so the suggestion follows their values
        // from the last postback.
        string siteid = sys_siteidH.Text;
        string eusername = sys_eusernameH.Text;
        // The site's user is looked up only when a site is set; otherwise siteuser stays "".
        if (siteid != "")
        {
            DataSet dsSite = UserDA.GetSitesById(siteid);
            if (dsSite != null && dsSite.Tables.Count > 0)
            {
                if (dsSite.Tables[0].Rows.Count > 0)
                {
                    siteuser = dsSite.Tables[0].Rows[0]["sys_site_username"].ToString();                
                }
            }
        }
        // The end user's client user is looked up the same way, only when an end user is set.
        if (eusername != "")
        {
            DataSet dsEuser = EUserDA.GetDeptByEUser(eusername);
            if (dsEuser != null && dsEuser.Tables.Count > 0)
            {
                if (dsEuser.Tables[0].Rows.Count > 0)
                {
                    eclientuser = dsEuser.Tables[0].Rows[0]["sys_eclient_username"].ToString();
                }
            }
        }

        //auto populate option
        if (SysDA.GetSettingValue("appautopopulateassignedto", Application) == "spec")
        {
            // With the "spec" setting, the fixed user replaces whatever the hidden box held. If
            // that user is non-empty, every later step is skipped.
            sys_assignedtoH.Text = SysDA.GetSettingValue("appautopopulateassignedtospec", Application);
        }

        string sys_assignedto = sys_assignedtoH.Text;
        string sys_assignedto_analgroup = sys_assignedtoanalgroupH.Text;

        // The request type id is read from the user's input, so it reflects the current selection,
        // not the stored one.
        string reqtypeid = GetUserInputText("sys_requesttype_id");

        //step 2: attempt 2, autoassign by requesttype
        if (sys_assignedto == "")
        {
            // An assign type other than "1", "2" or "3", or an unknown request type, leaves the
            // assignee empty so step 3 runs.
            DataSet dsReqType = RequestDA.GetReqTypeById(reqtypeid);
            if (dsReqType != null)
            {
                if (dsReqType.Tables.Count > 0)
                {
                    if (dsReqType.Tables[0].Rows.Count > 0)
                    {
                        DataRow drReqType = dsReqType.Tables[0].Rows[0];
                        string assigntype = drReqType["sys_requesttype_assigntype"].ToString();
                        if (assigntype == "1")  //site user
                        {
                            sys_assignedto = siteuser;
                        }
                        else if (assigntype == "2") //eclient user
                        {
                            sys_assignedto = eclientuser;
                        }
                        else if (assigntype == "3") //request type's user
                        {
                            sys_assignedto = drReqType["sys_requesttype_assignto"].ToString();
                        }
                    }
                }
            }
        }
        
        
        //step 3: attempt 3, find sugguested user by customer load
        if (sys_assignedto == "")
        {
            // The mode setting is lowercased before it is compared, but the site-constraint
            // setting must be exactly "true".
            string autoassign = SysDA.GetSettingValue("appautoassignenduserrequest", Application).ToLower();
            string siteconstrain = SysDA.GetSettingValue("appautoassigncontraintosite", Application);

            // Maps each request type id to its parent id so the suggestion can climb the request
            // type tree. Hashtable.Add throws on a repeated id.
            Hashtable ht = new Hashtable();

            //get all parent request types
            DataSet dsRflat = RequestDA.GetReqTypeList();
            if (dsRflat != null)
            {
                if (dsRflat.Tables.Count > 0)
                {
                    foreach (System.Data.DataRow dr in dsRflat.Tables[0].Rows)
                    {
                        ht.Add(dr["sys_requesttype_id"].ToString(), dr["sys_requesttypeparent_id"].ToString());
                    }
                }
            }

            // Tries the current request type, then each parent in turn, until a user is found. For
            // example, type 12 with parent 4, whose parent is "", tries 12, then 4, then stops
            // because the running id becomes "".
            if (autoassign == "preference load balancing")
            {
                //start with the current reqType
                string runningReqTypeId = reqtypeid;
                while (runningReqTypeId != "" && sys_assignedto == "")
                {
                    //based upon whether it should be contrained to site or not

                    if (siteid != "" && siteconstrain == "true")
                    {
                        sys_assignedto = UserDA.GetReqTypeSuggestedUserSiteRes(runningReqTypeId, siteid);
                    }
                    else
                    {
                        sys_assignedto = UserDA.GetReqTypeSuggestedUser(runningReqTypeId);
                    }

                    if (sys_assignedto != "")
                    {
                        break;
                    }

                    //get the parent, and while loop continues
                    if (ht[runningReqTypeId] != null)
                    {
                        runningReqTypeId = ht[runningReqTypeId].ToString();
                    }
                    else
                    {
                        // A type missing from the parent map ends the climb.
                        break;
                    }
                }


                //balancing load if nobody is responsible and constraint skill is false
                if (sys_assignedto == "" && SysDA.GetSettingValue("appautoassigncontrainskills", Application) == "false")
                {
                    // Plain load balancing is the fallback here, used only when no type in the
                    // chain gave a user and the skills-constraint setting is exactly "false".
                    if (siteid != "" && siteconstrain == "true")
                    {
                        //still cannot find suggested user
                        sys_assignedto = UserDA.GetLoadSuggestedUserSiteRes(siteid);
                    }
                    else
                    {
                        //still cannot find suggested user
                        sys_assignedto = UserDA.GetLoadSuggestedUser();
                    }
                }                
            }
            else if (autoassign == "load balancing")
            {
                // Plain load balancing ignores request types entirely. The site-restricted variant
                // is used when a site is set and the constraint is on.
                if (siteid != "" && siteconstrain == "true")
                {
                    sys_assignedto = UserDA.GetLoadSuggestedUserSiteRes(siteid);
                }
                else
                {
                    sys_assignedto = UserDA.GetLoadSuggestedUser();
                }
            }


            // Group modes are checked in a separate chain, so a group mode never sets a user. A
            // group already present in the hidden box stops the climb before it starts.
            if (autoassign == "preference load balancing group")
            {
                //start with the current reqType
                string runningReqTypeId = reqtypeid;
                while (runningReqTypeId != "" && sys_assignedto_analgroup == "")
                {
                    //based upon whether it should be contrained to site or not
                    if (siteid != "" && siteconstrain == "true")
                    {
                        sys_assignedto_analgroup = UserDA.GetReqTypeSuggestedGrpSiteRes(runningReqTypeId, siteid);
                    }
                    else
                    {
                        sys_assignedto_analgroup = UserDA.GetReqTypeSuggestedGrp(runningReqTypeId);
                    }

                    if (sys_assignedto_analgroup != "")
                    {
                        break;
                    }

                    //get the parent, and while loop continues
                    if (ht[runningReqTypeId] != null)
                    {
                        runningReqTypeId = ht[runningReqTypeId].ToString();
                    }
                    else
                    {
                        break;
                    }
                }

                //balancing load if nobody is responsible and constraint skill is false
                if (sys_assignedto_analgroup == "" && SysDA.GetSettingValue("appautoassigncontrainskills", Application) == "false")
                {
                    // Group fallback, under the same condition as the user fallback: no group
                    // found up the chain and the skills constraint is exactly "false".
                    if (siteid != "" && siteconstrain == "true")
                    {
                        //still cannot find suggested group
                        sys_assignedto_analgroup = UserDA.GetLoadSuggestedGrpSiteRes(siteid);
                    }
                    else
                    {
                        //still cannot find suggested group
                        sys_assignedto_analgroup = UserDA.GetLoadSuggestedGrp();
                    }
                }
            }
            else if (autoassign == "load balancing group")
            {
                // Group load balancing picks a group without looking at request types.
                if (siteid != "" && siteconstrain == "true")
                {
                    sys_assignedto_analgroup = UserDA.GetLoadSuggestedGrpSiteRes(siteid);
                }
                else
                {
                    sys_assignedto_analgroup = UserDA.GetLoadSuggestedGrp();
                }
            }
        }
        // Either lookup returns null when the form has no such field. The hidden boxes below are
        // updated even then.
        TextBox tbox = ((TextBox)ph.FindControl("text" + htChildName["sys_assignedto"]));
        TextBox tboxGrp = ((TextBox)ph.FindControl("text" + htChildName["sys_assignedtoanalgroup"]));

        // Once a user is chosen, the group becomes the first row of that user's default groups, or
        // "" if they have none. This replaces any group found earlier.
        if (sys_assignedto != "")
        {
            //find the correct grp
            DataSet dsG = UserDA.GetUserGrpsDef(sys_assignedto);
            if (dsG != null && dsG.Tables.Count > 0 && dsG.Tables[0].Rows.Count > 0)
            {
                sys_assignedto_analgroup = dsG.Tables[0].Rows[0]["sys_analgroup"].ToString();
            }
            else
            {
                sys_assignedto_analgroup = "";
            }

            if (tbox != null)
            {
                tbox.Text = sys_assignedto;
            }
            sys_assignedtoH.Text = sys_assignedto;
            if (tboxGrp != null)
            {
                tboxGrp.Text = sys_assignedto_analgroup;
            }
            sys_assignedtoanalgroupH.Text = sys_assignedto_analgroup;
        }
        else
        {
            // When only a group is found, the assignee fields are left as they were.
            if (sys_assignedto_analgroup != "")
            {
                if (tboxGrp != null)
                {
                    tboxGrp.Text = sys_assignedto_analgroup;
                }
                sys_assignedtoanalgroupH.Text = sys_assignedto_analgroup;
            }
        }        
    }
    /// <summary>
    /// Form class name passed to SaveXML when the layout is saved.
    /// </summary>
    public string strReqClass = ""; //req
    /// <summary>
    /// "1" makes SaveXML store the layout as a spawn request form; any other value stores it as a
    /// normal request form.
    /// </summary>
    public string strReqLinkType = "0"; //req the link type
    /// <summary>
    /// For each top-level element of xmlForm marked ontab="true", finds the tab whose ImageAltText
    /// equals the element name and copies that tab's new order from htTabOrders. It then saves the
    /// updated layout.
    /// </summary>
    private void tab_TabItemsMoved(object sender, EventArgs e)
    {
        Infragistics.Web.UI.LayoutControls.WebTab tab = (Infragistics.Web.UI.LayoutControls.WebTab)sender;

        foreach (XmlElement xmlNd in xmlForm.DocumentElement.ChildNodes)
        {
            if (LayUtil.GetAttribute(xmlNd, "ontab") == "true")
            {
                foreach (Infragistics.Web.UI.LayoutControls.ContentTabItem tabitem in tab.Tabs) 
                {
                    if (tabitem.ImageAltText == xmlNd.Name)
                    {
                        // htTabOrders is keyed by position as a string. A visible index outside
                        // 0..Count-1 falls back to the tab's own Index.
                        if (tabitem.VisibleIndex >= 0 && tabitem.VisibleIndex < htTabOrders.Count)
                            LayUtil.SetAttribute(xmlNd, "ontaborder", htTabOrders[tabitem.VisibleIndex.ToString()].ToString());
                        else
                            LayUtil.SetAttribute(xmlNd, "ontaborder", htTabOrders[tabitem.Index.ToString()].ToString());

                    }
                }
            }
        }

        // The save result is ignored, so a failed save does not undo the attribute changes.
        SaveXML();
    }

    /// <summary>
    /// Session["User"] must be set. The whole layout is saved under that user and strReqClass.
    /// </summary>
    private bool SaveXML()
    {
        if (strReqLinkType == "1")
            return FormDesignerBR.SaveUserSpawnReqForm(Session["User"].ToString(), strReqClass, xmlForm.InnerXml);
        else
            return FormDesignerBR.SaveUserReqForm(Session["User"].ToString(), strReqClass, xmlForm.InnerXml);
    }

    /// <summary>
    /// Container for the dynamically created field controls. GetSuggestedUser searches it for the
    /// assignee and group textboxes.
    /// </summary>
    protected PlaceHolder phCtrls;
    protected Label lbTaskTemplateMsg;
    protected HyperLink hlNoTaskTemplate;
    /// <summary>
    /// Confirmation dialog that imgLdDefEsc_Click opens by setting its window state to Normal.
    /// </summary>
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogTaskTemplate;
    /// <summary>
    /// These hidden boxes keep site, end user, assignee and group values across postbacks.
    /// GetSuggestedUser reads all four and writes back the assignee and group.
    /// </summary>
    protected TextBox sys_eusernameH;
    protected TextBox sys_siteidH;
    protected TextBox sys_assignedtoH;
    protected TextBox sys_assignedtoanalgroupH;
    
    /// <summary>
    /// Passed to GetDurationTime right after LoadSus is called for the task's request, so deadline
    /// calculations use the list prepared for that request.
    /// </summary>
    private List<SusPeriod> listSus;
    /// <summary>
    /// Keyed by field name. The click handler only checks that an entry exists before reading the
    /// request type input.
    /// </summary>
    public Hashtable htCtrl = new Hashtable();
    /// <summary>
    /// Maps a tab position, stored as a string, to the order value written into the layout's
    /// ontaborder attribute.
    /// </summary>
    public Hashtable htTabOrders = new Hashtable(); //all the tabs in this form
}
