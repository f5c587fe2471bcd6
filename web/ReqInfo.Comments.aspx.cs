/*
 * Backs the comment and task parts of the request page. It builds comment links and the author and
 * visibility text for the comment grid, and marks a comment read when its child rows are
 * populated. Completing a task stamps the action's finish durations, restarts each dependent
 * action from now with deadlines recomputed from its priority hours, and mails that action's
 * assignee. When the request's class closes on completed tasks and none is left open, it checks
 * required fields, ownership and spawned requests, then closes the request through CloseRequest
 * and redirects. Two ITemplate classes draw grid cells: CommentCell renders a link or a delete
 * button per comment, and GridCell shortens long rich text to a label with a tooltip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Text;
using System.Data;
using System.Data.SqlClient;

using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.DataSourceControls;
using Infragistics.Web.UI.NavigationControls;

using Telerik.Web.UI;

using ImageButton = System.Web.UI.WebControls.ImageButton;

public partial class Analyst_ReqInfo : System.Web.UI.Page
{
    public string templateBody = string.Empty;
    public string retTemplateBody = string.Empty;
    public string strBackImg = "";
    public string strNewPK = "";
    public bool bAllowChange = true;
    private XmlDocument xmlHours = null;
    private Hashtable htOpenHr = null;
    private Hashtable htCloseHr = null;
    public int nReqTypeCtrlCnt = 0;
    public Hashtable htCtrlNode = null;
    public StringBuilder sbTxt = null;
    public int nLen = 0;
    public string[] strReqTypeArray = null;
    public XmlElement nodeComment = null;

    public bool bShowTab = false;
    public Hashtable htTabNode = null;
    public Hashtable htTabNodeWithInvIndex = null;
    public Hashtable htTabs = null;
    public Hashtable htTabText = null;
    /// <summary>
    /// Looked up with the key "comment" to supply the field value placed in every comment link, so
    /// it must hold that key before the comment grid is bound. A missing key gives null, which
    /// GetCommntUrl concatenates as empty text but which makes CommentCell's ToString call throw.
    /// </summary>
    public Hashtable htTabName = null;
    public Hashtable htBRVal = null;
    public bool bRule = false;
    /// <summary>
    /// Together with bClosed this decides GetCommntDelete; because bClosed starts as true, deletion
    /// stays off until page code sets bClosed to false.
    /// </summary>
    public bool bDelComment = false;
    public bool bClosed = true;
    public string strTabHeight = "200";
    public string strTabWidth = "500";
    public RadEditor edtProblem = null;
    public RadEditor edtSolution = null;
    /// <summary>
    /// Sent as the CommentHTML query value in GetCommntUrl.
    /// </summary>
    public string strCommentHtml = "true";
    private HtmlTableCell hdgCommCell = null;

    public bool HistFlag = false;

    private Control ctrlFocus = null;

    public string reqStatusChanged = string.Empty;

    /// <summary>
    /// Static, so one value is shared by every instance of this page in the application domain
    /// rather than kept per request or per user.
    /// </summary>
    public static int m_iIPhone = 0;


    /// <summary>
    /// Builds the link to the comment detail page; obj is the comment id and must not be null,
    /// since ToString is called on it. The field name comes from htTabName, while the inline flag
    /// and sys_request_id come from ViewState, which Complete_Task fills for numeric request ids.
    /// Example: comment 42 on request 7 ends in sys_comment_id=42&amp;sys_request_id=7.
    /// </summary>
    public string GetCommntUrl(object obj)
    {
        return "ReqCommtInfo.aspx?from=req&field="
         + htTabName["comment"]
         + "&CommentHTML="
         + strCommentHtml
         + "&inline="
         + ViewState["inline"]
         + "&sys_comment_id="
         + obj.ToString()
         + "&sys_request_id="
         + ViewState["sys_request_id"];
    }

    /// <summary>
    /// Returns the analyst author when present and otherwise falls back to the end user, so a
    /// comment whose analyst column is empty shows the end user. A DBNull column converts to an
    /// empty string and also falls through; a null object would throw.
    /// </summary>
    public string GetCommntAuthor(object objUser,object objEUser)
    {
        string str = objUser.ToString();
        if (str != "")
            return str;
        else
            return objEUser.ToString();
    }

    /// <summary>
    /// Only the exact string "1" reads as Public; any other value, including an empty one, is shown
    /// as Private.
    /// </summary>
    public string GetCommntVisibleText(object obj)
    {
        if (obj.ToString() == "1")
        {
            return "Public";
        }
        else
            return "Private";
    }

    /// <summary>
    /// Deleting is offered only when comment deletion is allowed and the record is not closed; both
    /// flags must be set before this is evaluated.
    /// </summary>
    public bool GetCommntDelete()
    {
        if (bDelComment && !bClosed)
        {
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Runs when the grid fills a comment row's child islands and marks that comment read for the
    /// signed-in user. The row's DataItem is a WebHierarchyData wrapping the DataRowView bound from
    /// the comment data, and sys_comment_id is read from that view.
    /// </summary>
    protected void hdgData_RowIslandsPopulated(object sender, ContainerRowEventArgs e)
    {
        //Wipe off comment read tag
        DataRowView drv = (DataRowView)((WebHierarchyData)((CollectionUIObject)e.Row).DataItem).Item;
        string strId = drv["sys_comment_id"].ToString();
        RequestDA.SetCommentRead(strId, Session["User"].ToString());
    }

    /// <summary>
    /// Builds the empty-grid text from the application's action term; with the term "Task" this
    /// gives "No Tasks". A missing term leaves "No s", because string concatenation treats null as
    /// empty.
    /// </summary>
    public string GetNoTaskText()
    {
        return "No " + Application["appactionterm"] + "s";
    }

    /// <summary>
    /// Same pattern as GetNoTaskText, using the comment term instead.
    /// </summary>
    public string GetNoCommntText()
    {
        return "No " + Application["appcommentterm"] + "s";
    }

    /// <summary>
    /// The action id arrives in textIdH, and a non-numeric value does nothing. When Complete_Task
    /// closes the request it calls Response.Redirect, which ends the response, so hiding the dialog
    /// and refreshing the task list only happen while the request stays open.
    /// </summary>
    protected void btnCompltTask_Click(object sender, ImageClickEventArgs e)
    {
        string strActionId = textIdH.Text;
        if (LayUtil.IsNumeric(strActionId))
        {
            Complete_Task(strActionId);
            dialogComComfirm.WindowState = DialogWindowState.Hidden;
            UpdateTaskList();
        }
    }

    // Complete Task	
    protected void Complete_Task(string strActionId)
    {
        // Nothing happens when the action row cannot be read, since every later step depends on
        // this row; only the first row is used.
        DataSet dsAction = RequestDA.GetActionById(strActionId);
        if (dsAction == null
            || dsAction.Tables.Count <= 0
            || dsAction.Tables[0].Rows.Count <= 0)
            return;

        DataRow drAction = dsAction.Tables[0].Rows[0];
        string strReqId = drAction["sys_request_id"].ToString();
        string strPrId = drAction["sys_problem_id"].ToString();
        string strChgId = drAction["sys_change_id"].ToString();
        string strActDateTime = drAction["sys_actiondate"].ToString();
        // With a recorded action date, the elapsed time from that date to now is stored; without
        // one, both durations are written as "0". The first non-empty id, checked in the order
        // request, problem, change, decides the arguments LoadSus gets.
        if (strActDateTime != "")
        {
            if (strReqId != "")
            {
                LoadSus(strReqId, "", strActDateTime);
            }
            else if (strPrId != "")
            {
                LoadSus("", strPrId, strActDateTime);
            }
            else if (strChgId != "")
            {
                LoadSus("", "", strActDateTime);
            }
            else
            {
                LoadSus("", "", strActDateTime);
            }
            //Update Action Duration
            string strDuration = ((int)RequestDA.GetReqDuration(strActDateTime, DateTime.Now, listSus)).ToString();
            // Both durations are cast to int, so fractions are truncated toward zero (12.9 becomes
            // 12). Only the first call is given listSus, which it reads after LoadSus has run for
            // this start date.
            string strDuration24Min = ((int)RequestDA.GetReqDuration24Min(strActDateTime, DateTime.Now)).ToString();
            RequestDA.UpdActionComplete(strActionId,
                DateTime.Now, strDuration, strDuration24Min);
        }
        else
        {
            RequestDA.UpdActionComplete(strActionId, DateTime.Now, "0", "0");
        }
        //========================================================
        // Update Action Start and Finish date based on dependency
        //========================================================
        DataSet dsActionDepnd = RequestDA.GetActionDepnd(strActionId);
        // Each action that depends on the completed one is revisited, but only those for which
        // ActionPreFined returns true are changed; the others keep their dates and get no mail.
        if (dsActionDepnd != null && dsActionDepnd.Tables.Count > 0)
        {
            // One timestamp is taken before the loop, so every dependent action gets the same
            // start. Its DateTime form goes into the sys_actiondate parameter, and its string
            // form, strNow, feeds the deadline calculations.
            DateTime dtNow = DateTime.Now;
            string strNow = dtNow.ToString();
            foreach (DataRow drActionDepnd in dsActionDepnd.Tables[0].Rows)
            {
                string strActionIdDepname = drActionDepnd["sys_action_id"].ToString();
                if (RequestDA.ActionPreFined(strActionIdDepname) == true)
                {
                    string strPriority = "";
                    // The dependent action's own priority drives its deadlines. When no row is
                    // found or the priority is empty, strPriority stays empty and no priority
                    // lookup is made.
                    DataSet dsAction2 = RequestDA.GetActionById(strActionIdDepname);
                    if (dsAction2 != null && dsAction2.Tables.Count > 0
                        && dsAction2.Tables[0].Rows.Count > 0)
                    {
                        strPriority = dsAction2.Tables[0].Rows[0]["sys_actionpriority"].ToString();
                    }

                    // The UPDATE text grows clause by clause and is assigned to the command only
                    // after the WHERE clause is appended. Values go in as parameters, while NULL
                    // assignments are written inline.
                    SqlCommand cmd = new SqlCommand();
                    cmd.CommandText = "";
                    cmd.CommandType = CommandType.Text;
                    string strSqlCmd = "UPDATE [action] SET sys_actiondate=@dtNow";
                    SqlParameter paramNow = new SqlParameter();
                    paramNow.ParameterName = "@dtNow";
                    paramNow.Direction = ParameterDirection.Input;
                    paramNow.Value = dtNow;
                    cmd.Parameters.Add(paramNow);

                    DataSet dsPriority = null;
                    if (strPriority != "")
                    {
                        dsPriority = LibPriorityDA.GetPriorityInfo(strPriority);
                    }
                    double dbResolve = 0;
                    double dbEscalate1 = 0;
                    double dbEscalate2 = 0;
                    double dbEscalate3 = 0;
                    // Each of the four hour columns is used only if LayUtil.IsNumeric accepts it;
                    // anything else counts as zero, which later means that deadline is cleared.
                    if (dsPriority != null && dsPriority.Tables.Count > 0
                        && dsPriority.Tables[0].Rows.Count > 0)
                    {
                        DataRow drPriority = dsPriority.Tables[0].Rows[0];
                        if (LayUtil.IsNumeric(drPriority["sys_resolvehours"].ToString()) == true)
                        {
                            dbResolve = Double.Parse(drPriority["sys_resolvehours"].ToString());
                        }
                        if (LayUtil.IsNumeric(drPriority["sys_escalate1hours"].ToString()) == true)
                        {
                            dbEscalate1 = Double.Parse(drPriority["sys_escalate1hours"].ToString());
                        }
                        if (LayUtil.IsNumeric(drPriority["sys_escalate2hours"].ToString()) == true)
                        {
                            dbEscalate2 = Double.Parse(drPriority["sys_escalate2hours"].ToString());
                        }
                        if (LayUtil.IsNumeric(drPriority["sys_escalate3hours"].ToString()) == true)
                        {
                            dbEscalate3 = Double.Parse(drPriority["sys_escalate3hours"].ToString());
                        }
                    }

                    // Deadlines are recomputed only when at least one of the four hour values is
                    // non-zero; otherwise the else branch clears all four. Inside the recompute, a
                    // zero hour value or an empty result from GetDurationTime writes NULL for that
                    // column.
                    if ((dbResolve != 0 || dbEscalate1 != 0 || dbEscalate2 != 0 || dbEscalate3 != 0)
                        && strNow != "")
                    {
                        // The ids are re-read from drAction, the completed action, not from the
                        // dependent one, and LoadSus is called again with the new start time.
                        strReqId = drAction["sys_request_id"].ToString();
                        strPrId = drAction["sys_problem_id"].ToString();
                        strChgId = drAction["sys_change_id"].ToString();
                        if (strReqId != "")
                        {
                            LoadSus(strReqId, "", strNow);
                        }
                        else if (strPrId != "")
                        {
                            LoadSus("", strPrId, strNow);
                        }
                        else if (strChgId != "")
                        {
                            LoadSus("", "", strNow);
                        }
                        else
                        {
                            LoadSus("", "", strNow);
                        }
                        DateTime dtStart = DateTime.Parse(strNow);
                        if (dbResolve != 0)
                        {
                            // Hours become whole minutes, truncated: 1.5 hours gives 90 minutes,
                            // and 0.01 hours gives 0.6, which casts to 0 minutes. GetDurationTime
                            // receives strNow, this span and listSus; its result is parsed as the
                            // deadline, and an empty result stores NULL.
                            TimeSpan tsResolve = new TimeSpan(0, (int)(dbResolve * 60), 0);
                            string strResolve = RequestDA.GetDurationTime(strNow, tsResolve, listSus);
                            if (strResolve != "")
                            {
                                strSqlCmd += ", [sys_resolve]=@sys_resolve";
                                paramNow = new SqlParameter();
                                paramNow.ParameterName = "@sys_resolve";
                                paramNow.Direction = ParameterDirection.Input;
                                paramNow.Value = DateTime.Parse(strResolve);
                                cmd.Parameters.Add(paramNow);
                                
                            }
                            else
                            {
                                strSqlCmd += ", [sys_resolve]=NULL";
                            }
                        }
                        else
                        {
                            strSqlCmd += ", [sys_resolve]=NULL";
                        }

                        if (dbEscalate1 != 0)
                        {
                            // Same minute conversion and NULL rule as the resolve deadline, here
                            // for escalation level 1.
                            TimeSpan tsEscalate1 = new TimeSpan(0, (int)(dbEscalate1 * 60), 0);
                            string strEscalate1 = RequestDA.GetDurationTime(strNow, tsEscalate1, listSus);
                            if (strEscalate1 != "")
                            {
                                strSqlCmd += ", [sys_escalate1]=@sys_escalate1";
                                paramNow = new SqlParameter();
                                paramNow.ParameterName = "@sys_escalate1";
                                paramNow.Direction = ParameterDirection.Input;
                                paramNow.Value = DateTime.Parse(strEscalate1);
                                cmd.Parameters.Add(paramNow);
                            }
                            else
                            {
                                strSqlCmd += ", [sys_escalate1]=NULL";
                            }
                        }
                        else
                        {
                            strSqlCmd += ", [sys_escalate1]=NULL";
                        }

                        if (dbEscalate2 != 0)
                        {
                            // Same rule again for escalation level 2.
                            TimeSpan tsEscalate2 = new TimeSpan(0, (int)(dbEscalate2 * 60), 0);
                            string strEscalate2 = RequestDA.GetDurationTime(strNow, tsEscalate2, listSus);
                            if (strEscalate2 != "")
                            {
                                strSqlCmd += ", [sys_escalate2]=@sys_escalate2";
                                paramNow = new SqlParameter();
                                paramNow.ParameterName = "@sys_escalate2";
                                paramNow.Direction = ParameterDirection.Input;
                                paramNow.Value = DateTime.Parse(strEscalate2);
                                cmd.Parameters.Add(paramNow);
                            }
                            else
                            {
                                strSqlCmd += ", [sys_escalate2]=NULL";
                            }
                        }
                        else
                        {
                            strSqlCmd += ", [sys_escalate2]=NULL";
                        }

                        if (dbEscalate3 != 0)
                        {
                            // Same rule again for escalation level 3.
                            TimeSpan tsEscalate3 = new TimeSpan(0, (int)(dbEscalate3 * 60), 0);
                            string strEscalate3 = RequestDA.GetDurationTime(strNow, tsEscalate3, listSus);
                            if (strEscalate3 != "")
                            {
                                strSqlCmd += ", [sys_escalate3]=@sys_escalate3";
                                paramNow = new SqlParameter();
                                paramNow.ParameterName = "@sys_escalate3";
                                paramNow.Direction = ParameterDirection.Input;
                                paramNow.Value = DateTime.Parse(strEscalate3);
                                cmd.Parameters.Add(paramNow);
                            }
                            else
                            {
                                strSqlCmd += ", [sys_escalate3]=NULL";
                            }
                        }
                        else
                        {
                            strSqlCmd += ", [sys_escalate3]=NULL";
                        }
                    }
                    else //==================================================================
                    {    //Clear the resovle due time and escalate1-3 when priority is blank  
                        strSqlCmd += ", [sys_resolve]=NULL";
                        strSqlCmd += ", [sys_escalate1]=NULL";
                        strSqlCmd += ", [sys_escalate2]=NULL";
                        strSqlCmd += ", [sys_escalate3]=NULL";
                    }

                    // The WHERE clause targets the dependent action, so each pass writes exactly
                    // one action row. Because the SET list always starts with sys_actiondate,
                    // every added clause can begin with a comma. Example: resolve 8 hours,
                    // escalation 1 at 4 hours and the others 0 give parameters for sys_resolve and
                    // sys_escalate1, with sys_escalate2 and sys_escalate3 set to NULL.
                    strSqlCmd += " WHERE [sys_action_id]=@sys_action_id";
                    paramNow = new SqlParameter();
                    paramNow.ParameterName = "@sys_action_id";
                    paramNow.Direction = ParameterDirection.Input;
                    paramNow.Value = strActionIdDepname;
                    cmd.Parameters.Add(paramNow);
                    cmd.CommandText = strSqlCmd;

                    LayUtilDA.RunSqlCmd(cmd);


                    //Send out email
                    DataSet dsActionInfo = RequestDA.GetReqActionInfo(strActionIdDepname);
                    // The dependent action's assignee is mailed only when the user record exists
                    // and has a non-empty email.
                    if (dsActionInfo != null && dsActionInfo.Tables.Count > 0
                        && dsActionInfo.Tables[0].Rows.Count > 0)
                    {
                        DataRow drAction2 = dsActionInfo.Tables[0].Rows[0];
                        string strUsername = drAction2["sys_username"].ToString();
                        DataSet dsUser = UserDA.GetUserInfo(strUsername);
                        if (dsUser != null && dsUser.Tables.Count > 0
                            && dsUser.Tables[0].Rows.Count > 0)
                        {
                            string strEmail = dsUser.Tables[0].Rows[0]["sys_email"].ToString();
                            if (strEmail != "")
                            {
                                // The template follows the first numeric id whose notification
                                // setting is "true", checked as request, then problem, then
                                // change. If none matches but the request setting is on, a request
                                // template goes out with empty ids; with every setting off, no
                                // mail is sent.
                                if (LayUtil.IsNumeric(drAction2["sys_request_id"].ToString()) == true
                                    && Application["appemailuserassignaction"].ToString() == "true")
                                {
                                    LayUtil.SendOutEmail(Application, "action_assign_notify", strEmail,
                                        strUsername, "", "request", drAction2["sys_request_id"].ToString(),
                                        drAction2["sys_requestclass_id"].ToString(), RequestDA.GetReqActionMailCmd(strActionIdDepname)
                                        );
                                }
                                else if (LayUtil.IsNumeric(drAction2["sys_problem_id"].ToString()) == true
                                    && Application["appemailproblemuserassignaction"].ToString() == "true")
                                {
                                    LayUtil.SendOutEmail(Application, "actionproblem_assign_notify", strEmail,
                                        strUsername, "", "problem", drAction2["sys_problem_id"].ToString(),
                                        "",
                                        ProblemDA.GetProblemActionMailCmd(strActionIdDepname));
                                }
                                else if (LayUtil.IsNumeric(drAction2["sys_change_id"].ToString()) == true
                                    && Application["appemailchangeuserassignaction"].ToString() == "true")
                                {
                                    LayUtil.SendOutEmail(Application, "actionchange_assign_notify", strEmail,
                                        strUsername, "", "change", drAction2["sys_change_id"].ToString(),
                                        "",
                                        ChangeDA.GetChgActionMailCmd(strActionIdDepname));
                                }
                                else if (Application["appemailuserassignaction"].ToString() == "true")
                                {
                                    LayUtil.SendOutEmail(Application, "action_assign_notify", strEmail,
                                        strUsername, "", "request", "", "",
                                        RequestDA.GetReqActionMailCmd(strActionIdDepname));
                                }
                            }
                        }
                    }
                }
            }
        }
        string strMsg = "";
        // The request id is re-read from the completed action, because strReqId was reassigned
        // inside the loop. Only a numeric id, meaning a task that belongs to a request, can lead
        // to closing it. The id is also kept in ViewState, where GetCommntUrl reads it on later
        // postbacks.
        strReqId = drAction["sys_request_id"].ToString();
        //Check whether it's the last complete task
        if (LayUtil.IsNumeric(strReqId))
        {
            this.ViewState["sys_request_id"] = strReqId;
            DataSet dsReqClass = RequestDA.GetReqClassByReqId(strReqId);
            if (dsReqClass != null && dsReqClass.Tables.Count > 0
                && dsReqClass.Tables[0].Rows.Count > 0)
            {
                DataRow drReqClass = dsReqClass.Tables[0].Rows[0];
                // The request closes automatically only when its class is set to close on
                // completed tasks and the incomplete count is exactly "0"; any other count, such
                // as "2", leaves it open.
                if (drReqClass["sys_requestclass_closeontaskscomplete"].ToString() == "1"
                    && drReqClass["IncompleteCount"].ToString() == "0")
                {
                    // An empty requestspawnclose setting is what turns on the spawned-request
                    // check below.
                    string strCloseReq = SysDA.GetSettingValue("requestspawnclose", Application);
                    DataSet dsReqData = RequestDA.GetReqFullInfoById(strReqId);
                    string strMsg_2 = "";
                    string strReqClsType = "";
                    string strReqStartDate = "";
                    string strReqPrioValue = "";
                    string strReqSpawnCount = "";
                    string strReqLnkCount = "";
                    // If the full request row is missing, the field and owner checks are skipped
                    // and the spawn count stays empty. With an empty setting this blocks the
                    // close, because "" is not "0".
                    if (dsReqData != null && dsReqData.Tables.Count > 0
                        && dsReqData.Tables[0].Rows.Count > 0)
                    {
                        strReqClsType = dsReqData.Tables[0].Rows[0]["sys_requestclass_id"].ToString();
                        strReqStartDate = dsReqData.Tables[0].Rows[0]["sys_requestdate"].ToString();
                        strReqPrioValue = dsReqData.Tables[0].Rows[0]["sys_requestpriority"].ToString();
                        strReqSpawnCount = dsReqData.Tables[0].Rows[0]["spawncount"].ToString();
                        strReqLnkCount = dsReqData.Tables[0].Rows[0]["linkcount"].ToString();
                        //Check required fields before closing
                        if (strReqClsType != "")
                        {
                            // Each top-level element of the class form XML describes a field.
                            // Elements whose names begin with sys_field or field are skipped; any
                            // other element marked closereq="true" names, in its inner text, a
                            // column that must be filled. The first empty column stops the close
                            // with a message naming that element's caption.
                            string strXml = FormDesignerDA.LoadClassFormXML("sys_requestclass_xmluserform", strReqClsType);
                            XmlDocument xmlClassForm = new XmlDocument();
                            xmlClassForm.LoadXml(strXml);
                            foreach (XmlElement nodeTmp in xmlClassForm.DocumentElement.ChildNodes)
                            {
                                if (nodeTmp.Name.Length >= 9 && nodeTmp.Name.Substring(0, 9) == "sys_field") continue;
                                if (nodeTmp.Name.Length >= 5 && nodeTmp.Name.Substring(0, 5) == "field") continue;
                                if (nodeTmp.GetAttribute("closereq") == "true")
                                {
                                    if (dsReqData.Tables[0].Rows[0][nodeTmp.InnerText].ToString() == "")
                                    {
                                        strMsg_2 = "You must specify the '" + nodeTmp.GetAttribute("caption") + "' field before closing the related " + Application["apprequestterm"] + ".";
                                        ShowMsg(strMsg_2);
                                        return;
                                    }
                                }
                            }

                        }
                        //Check whether close by owner
                        if (SysDA.GetSettingValue("appclosebyowner", Application) == "true")
                        {
                            // With appclosebyowner set to "true", only the owner's completion
                            // closes the request. For anyone else, the task stays completed but
                            // the request stays open and a message is shown.
                            if (dsReqData.Tables[0].Rows[0]["sys_ownedby"].ToString() != Session["User"].ToString())
                            {
                                strMsg = "Sorry, the related " + Application["apprequestterm"] + " can only be closed by the owner.";
                                ShowMsg(strMsg);
                                return;
                            }
                        }
                    }
                    //Spawn requests must be closed, before closing parent request
                    if (strCloseReq == "")
                    {
                        // The spawn count must be exactly "0" for the close to go ahead.
                        if (strReqSpawnCount != "0")
                        {
                            strMsg = "You cannot close the related " + Application["apprequestterm"] + " as it contains spawned " + Application["apprequestterm"] + "s that are not yet closed.";
                            ShowMsg(strMsg);
                            return;
                        }
                    }
                    if (strMsg == "")
                    {
                        // CloseRequest runs before the redirect; Response.Redirect ends the
                        // current response, so no code after it runs in this request.
                        CloseRequest(strReqId);
                        Response.Redirect("UserRequest.aspx");
                    }
                }
            }
        }
    }

    //Close Request
    private void CloseRequest(string strReqId)
    {
        // Loads the request with its end-user data. Nothing happens when the request is missing or
        // its status is already "0", the value this method itself writes on close, so a second
        // call leaves the first close untouched.
        DataSet dsRequest = RequestDA.GetReqWithEUser(strReqId);
        if (dsRequest != null && dsRequest.Tables.Count > 0
            && dsRequest.Tables[0].Rows.Count > 0)
        {
            DataRow drRequest = dsRequest.Tables[0].Rows[0];
            if (drRequest["sys_requeststatus"].ToString() != "0")
            {
                // The escalation outcome stored with the close is "1" when the resolve deadline is
                // now or later, "-1" when it has passed, and "0" when none is set. Example: with
                // resolve due at 17:00, closing at 16:30 gives "1" and closing at 17:30 gives
                // "-1".
                string strReqEscl = "0";
                string resolveTime;
                DateTime resolveDate;
                if (drRequest["sys_resolve"].ToString() != "")
                {
                    resolveTime = drRequest["sys_resolve"].ToString();
                    resolveDate = DateTime.Parse(resolveTime);
                    if (DateTime.Compare(resolveDate, DateTime.Now) >= 0)
                    {
                        strReqEscl = "1";
                    }
                    else
                    {
                        strReqEscl = "-1";
                    }
                }
                //Update Actual Duration
                LoadSus(strReqId, "", drRequest["sys_requestdate"].ToString());
                // Durations run from the request date to now, truncated to int in the same way as
                // for tasks, after LoadSus has run for that request and date.
                string strDuration = ((int)RequestDA.GetReqDuration(drRequest["sys_requestdate"].ToString(), DateTime.Now, listSus)).ToString();
                string strDuration24Min = ((int)RequestDA.GetReqDuration24Min(drRequest["sys_requestdate"].ToString(), DateTime.Now)).ToString();
                // The status "0" passed here is what marks the request closed.
                RequestDA.UpdReqComplete(strReqId, "0", DateTime.Now, strDuration, strDuration24Min, strReqEscl);
                //Log 
                DataSet dsReqStatus = LibReqStatusDA.GetReqStatusList("Closed");
                string strNewState = "";
                if (dsReqStatus != null && dsReqStatus.Tables.Count > 0
                    && dsReqStatus.Tables[0].Rows.Count > 0)
                {
                    strNewState = dsReqStatus.Tables[0].Rows[0]["sys_status"].ToString();
                    if (strNewState == "")
                    {
                        strNewState = "Closed";
                    }
                    strNewState = "0 - " + strNewState;
                }
                // The old value is the current status code, with the name appended after " - "
                // when GetValue returns one; for example, code 3 with the name Open gives "3 -
                // Open".
                string strOldState = GetValue("sys_requeststatus");
                if (GetValue("StatusName") != "")
                {
                    strOldState = strOldState + " - " + GetValue("StatusName");
                }
                RequestDA.InsReqAudit(strReqId, DateTime.Now,
                        Session["User"].ToString(),
                        "Status Changed",
                        "sys_requeststatus",
                        strOldState,
                        strNewState);
            }
        }
    }

    //Send Email
    private void SendEmailRequestStatusChangeNotification(DataRow drRequest, string newStatus)
    {
        // Mails the assigned group, the end user and the owner about a status change, each gated
        // by its own application setting. The status row for newStatus decides which set of
        // templates applies. oldStatus is read from drRequest, so that row must still hold the
        // status from before the change for the comparison below to work.
        string oldStatus = Convert.ToString(drRequest["sys_requeststatus"]);
        string strReqId = Convert.ToString(drRequest["sys_request_id"]);
        string strReqCls = Convert.ToString(drRequest["sys_requestclass_id"]);
        DataSet dsReqStatus = LibReqStatusDA.GetReqStatusById(newStatus);
        if (dsReqStatus != null && dsReqStatus.Tables.Count > 0
            && dsReqStatus.Tables[0].Rows.Count > 0)
        {
            // A sys_suspend of "2" marks a closing status: closing mails go out whether or not the
            // status code changed. Any other status sends mail only when the old and new codes
            // differ.
            if (Convert.ToString(dsReqStatus.Tables[0].Rows[0]["sys_suspend"]) == "2")
            {
                //when request is closed
                if (Application["appemailcloseusergroupflag"].ToString() == "true")
                {
                    //Send email to group 
                    string assignedGroup = drRequest["sys_assignedtoanalgroup"].ToString();
                    if (assignedGroup != "")
                    {
                        // Every member of the group with a non-empty email gets a separate
                        // message; members without an email are skipped.
                        DataSet dsUserGrp = UserDA.GetUserInGrpFullInfo(assignedGroup);
                        if (dsUserGrp != null && dsUserGrp.Tables.Count > 0
                            && dsUserGrp.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow dr in dsUserGrp.Tables[0].Rows)
                            {
                                string sEmail = Convert.ToString(dr["sys_email"]);
                                if (!string.IsNullOrEmpty(sEmail))
                                {
                                    LayUtil.SendOutEmail(Application, "req_close_usergroup", sEmail,
                                        dr["sys_username"].ToString(), "", "request", strReqId, strReqCls,
                                        RequestDA.GetReqMailCmd(strReqId));
                                }
                            }
                        }
                    }
                }
                if (Application["appemailcloseenduserflag"].ToString() == "true")
                {
                    //Send email to enduser
                    string strEuser = drRequest["sys_eusername"].ToString();
                    if (strEuser != "")
                    {
                        DataSet dsEUser = UserDA.GetEUserInfo(strEuser);
                        if (dsEUser != null && dsEUser.Tables.Count > 0
                            && dsEUser.Tables[0].Rows.Count > 0)
                        {
                            string sEmail1 = Convert.ToString(dsEUser.Tables[0].Rows[0]["sys_email"]);
                            if (!string.IsNullOrEmpty(sEmail1))
                            {
                                string anCompName = "";
                                // With the signature setting on, the signed-in user's name is
                                // passed as the last argument; otherwise an empty string is
                                // passed.
                                if (Application["appemailcloseenduserflagsignature"].ToString() == "true")
                                {
                                    anCompName = Session["User"].ToString();
                                }
                                LayUtil.SendOutEmail(Application, "req_close_enduser", sEmail1,
                                    "", strEuser,
                                    "request", strReqId, strReqCls,
                                    RequestDA.GetReqMailCmd(strReqId), anCompName);
                            }
                        }
                    }
                }
                // The owner is mailed on close only when the owner field is set and that user's
                // record has a non-empty email.
                if (Application["appemailcloseownerflag"].ToString() == "true")
                {
                    //request owner
                    string strRequestOwner = drRequest["sys_ownedby"].ToString();
                    if (strRequestOwner != "")
                    {
                        DataSet dsUser = UserDA.GetUserInfo(strRequestOwner);
                        if (dsUser != null && dsUser.Tables.Count > 0
                            && dsUser.Tables[0].Rows.Count > 0)
                        {
                            string sEmail1 = Convert.ToString(dsUser.Tables[0].Rows[0]["sys_email"]);
                            if (!string.IsNullOrEmpty(sEmail1))
                            {
                                LayUtil.SendOutEmail(Application, "req_close_requestowner", sEmail1, "", strRequestOwner,
                                    "request", strReqId, strReqCls, RequestDA.GetReqMailCmd(strReqId));
                            }
                        }
                    }
                }
            }
            else
            {
                if (oldStatus != newStatus)
                {
                    if (Application["appemailchangestatususergroupflag"].ToString() == "true")
                    {
                        //Send email to group 
                        string assignedGroup = Convert.ToString(drRequest["sys_assignedtoanalgroup"]);
                        if (assignedGroup != "")
                        {
                            DataSet dsUserGrp = UserDA.GetUserInGrpFullInfo(assignedGroup);
                            if (dsUserGrp != null && dsUserGrp.Tables.Count > 0
                                && dsUserGrp.Tables[0].Rows.Count > 0)
                            {
                                foreach (DataRow dr in dsUserGrp.Tables[0].Rows)
                                {
                                    string sEmail = Convert.ToString(dr["sys_email"]);
                                    if (!string.IsNullOrEmpty(sEmail))
                                    {
                                        LayUtil.SendOutEmail(Application, "req_changestatus_usergroup",
                                            sEmail, dr["sys_username"].ToString(), "",
                                            "request", strReqId, strReqCls, RequestDA.GetReqMailCmd(strReqId));
                                    }
                                }
                            }
                        }
                    }
                    if (Application["appemailchangestatusenduserflag"].ToString() == "true")
                    {
                        // The end user is told only when the new status has sys_status_value equal
                        // to the string "True"; any other value, including an empty one, sends
                        // nothing.
                        string strStatus = dsReqStatus.Tables[0].Rows[0]["sys_status_value"].ToString();
                        if (strStatus == "True")
                        {
                            //Send email to enduser
                            string strEuser = Convert.ToString(drRequest["sys_eusername"]);
                            if (strEuser != "")
                            {
                                DataSet dsEUser = UserDA.GetEUserInfo(strEuser);
                                if (dsEUser != null && dsEUser.Tables.Count > 0
                                    && dsEUser.Tables[0].Rows.Count > 0)
                                {
                                    string sEmail1 = Convert.ToString(dsEUser.Tables[0].Rows[0]["sys_email"]);
                                    if (!string.IsNullOrEmpty(sEmail1))
                                    {
                                        string anCompName = "";
                                        if (Application["appemailchangestatusenduserflagsignature"].ToString() == "true")
                                        {
                                            anCompName = Session["User"].ToString();
                                        }
                                        LayUtil.SendOutEmail(Application, "req_changestatus_enduser", sEmail1,
                                            "", strEuser,
                                            "request", strReqId, strReqCls,
                                            RequestDA.GetReqMailCmd(strReqId), anCompName);
                                    }
                                }
                            }
                        }
                    }
                    if (Application["appemailchangestatusrequestownerflag"].ToString() == "true")
                    {
                        // The owner notice follows the same rule, using sys_status_ownervalue
                        // instead.
                        string strStatus = dsReqStatus.Tables[0].Rows[0]["sys_status_ownervalue"].ToString();
                        if (strStatus == "True")
                        {
                            //Send email to request owner
                            string strRequestOwner = Convert.ToString(drRequest["sys_ownedby"]);
                            if (strRequestOwner != "")
                            {
                                DataSet dsUser = UserDA.GetUserInfo(strRequestOwner);
                                if (dsUser != null && dsUser.Tables.Count > 0
                                    && dsUser.Tables[0].Rows.Count > 0)
                                {
                                    string sEmail1 = Convert.ToString(dsUser.Tables[0].Rows[0]["sys_email"]);
                                    if (!string.IsNullOrEmpty(sEmail1))
                                    {
                                        LayUtil.SendOutEmail(Application, "req_changestatus_requestowner",
                                            sEmail1, strRequestOwner, "",
                                            "request", strReqId, strReqCls,
                                            RequestDA.GetReqMailCmd(strReqId));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Template for one comment-grid column. strField names the column shown, and the value
    /// "delete" switches the cell to a delete button. Each instance reads its row through the
    /// container's WebHierarchyData item, so it relies on hierarchical grid binding.
    /// </summary>
    private class CommentCell : ITemplate
    {
        public string strField;
        public Analyst_ReqInfo ParentPage;

        public CommentCell(string field, Analyst_ReqInfo page)
        {
            strField = field;
            ParentPage = page;
        }

        public void InstantiateIn(Control container)
        {
            WebHierarchyData data = (WebHierarchyData)((Infragistics.Web.UI.TemplateContainer)container).DataItem;
            DataRowView drv = (DataRowView)data.Item;
            if (strField != "delete")
            {
                HyperLink hlComment = new HyperLink();
                // Unlike GetCommntUrl, this link carries only from, field and sys_comment_id.
                // htTabName must contain "comment", because ToString is called on the lookup.
                hlComment.NavigateUrl = "ReqCommtInfo.aspx?from=req&field=" + ParentPage.htTabName["comment"].ToString() + "&sys_comment_id=" + drv["sys_comment_id"].ToString();
                if (strField == "sys_comment_user")
                {
                    // Author and free text are HTML-encoded because they come from stored data;
                    // the visibility text is one of two fixed words and is added unchanged.
                    hlComment.Text = HttpUtility.HtmlEncode(ParentPage.GetCommntAuthor(drv["sys_comment_user"].ToString(), drv["sys_comment_euser"].ToString()));
                }
                else if (strField == "sys_visible_euser")
                {
                    hlComment.Text = ParentPage.GetCommntVisibleText(drv["sys_visible_euser"].ToString());
                }
                else
                {
                    hlComment.Text = HttpUtility.HtmlEncode(drv[strField].ToString());
                }
                // The control ID depends only on the column, for example hlsys_comment_user.
                hlComment.ID = "hl" + strField;
                container.Controls.Add(hlComment);
            }
            else
            {
                // The button only runs client script: returning false cancels the postback.
                // btnDelPre_Clicked receives the button itself as this, and the comment id is held
                // in AlternateText.
                ImageButton btnDelete = new ImageButton();
                btnDelete.ImageUrl = "Application_Images/16x16/delete_icon_16px.png";
                btnDelete.OnClientClick = "btnDelPre_Clicked(this,'comment');return false;";
                btnDelete.ToolTip = "Delete";
                btnDelete.AlternateText = drv["sys_comment_id"].ToString();
                container.Controls.Add(btnDelete);
            }
        }
    }

    /// <summary>
    /// Template for a rich-text column bound to a flat grid. The container's DataItem is used
    /// directly as a DataRowView, and strField names the column shown.
    /// </summary>
    private class GridCell : ITemplate
    {
        private Analyst_ReqInfo page;
        private string strField = "";

        public GridCell(string Field, Analyst_ReqInfo pPage)
        {
            strField = Field;
            page = pPage;
        }

        public void InstantiateIn(Control container)
        {
            string strContent = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[strField].ToString();
            // Empty content adds no control, so the cell stays blank.
            if (strContent == "")
                return;
            strContent = LayUtil.RemoveTroublesomeCharacters(strContent);
            // The RadEditor only turns the cleaned stored HTML into plain text through its Text
            // property; it is never added to the page.
            RadEditor editor = new RadEditor();
            editor.Content = strContent;
            string strText = editor.Text;
            Label lbText = new Label();
            lbText.Text = strField;
            lbText.ID = "lb" + strField;
            // Text under 15 characters is shown whole. Longer text keeps its first 12 characters
            // plus "...", 15 characters in all; a 40-character note shows 12 characters and the
            // ellipsis, and the tooltip holds the full content.
            if (strText.Length < 15)
            {
                lbText.Text = HttpUtility.HtmlEncode(strText);
                container.Controls.Add(lbText);
            }
            else
            {
                lbText.Text = HttpUtility.HtmlEncode(strText.Substring(0, 12)) + "...";
                // The tooltip finds its label through TargetControlID, so it depends on the label
                // ID set above. It opens below the label, 600px wide, with a z-index of 20001 so
                // it sits above other layers.
                RadToolTip ttText = new RadToolTip();
                ttText.ID = "tt" + strField;
                ttText.TargetControlID = lbText.ID;
                ttText.Position = ToolTipPosition.BottomCenter;
                ttText.Text = strContent;
                ttText.Style["Z-Index"] = "20001";
                ttText.Width = new Unit("600px");
                container.Controls.Add(lbText);
                container.Controls.Add(ttText);
            }
        }
    }
}
