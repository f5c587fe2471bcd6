using System;
using System.Data;
using System.Data.SqlClient;

using System.Xml;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Telerik.Web.UI;


public partial class Analyst_ReqInfo : System.Web.UI.Page
{

    public string templateBody = String.Empty;
    public string retTemplateBody = String.Empty;

    public string strBackImg = "";

    public bool bAllowChange = true;
    public string strNewPK = "";

    public string strReqClass = "(Defalut)";
    public string strReqLinkType = "";
    public bool bClosed = true;

    public string strTabHeight = "200";
    public string strTabWidth = "500"; 
    public string strCommentHtml = "true";

    public string reqStatusChanged = string.Empty;

    protected void ddField_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        Infragistics.Web.UI.ListControls.WebDropDown ddVal = (Infragistics.Web.UI.ListControls.WebDropDown)sender;

        UpdateHistoryList(ddVal.SelectedValue);

        Infragistics.Web.UI.LayoutControls.WebTab tab = (Infragistics.Web.UI.LayoutControls.WebTab)phCtrls.FindControl("tabMain");
        if (tab != null)
        {
            // Switches the page back to the history tab after the history list is refreshed.
            tab.SelectedIndex = ((Infragistics.Web.UI.LayoutControls.ContentTabItem)htTabs["history"]).Index;
        }
    }
    public string GetCallbackUrl(object objVal)
    {
        string strValue = objVal.ToString();

        return "ReqCallbackInfo.aspx?field="+htTabName["callback"] + "&sys_callback_id=" + strValue + "&sys_request_id=" + this.ViewState["sys_request_id"].ToString();
    }
    public string GetCallbackStatus(object objVal)
    {
        string strValue = objVal.ToString();

        // The comparison is case-insensitive, so "True" and "TRUE" both count as enabled.
        if (strValue.ToLower() == "true")
        {
            return "Enabled";
        }
        else
        {
            return "Disabled";
        }
    }
    public string GetTaskStatus(object objVal)
    {
        string strValue = objVal.ToString();
        // Only "0" counts as scheduled; any other value, including an empty one, shows as
        // complete.
        if (strValue == "0")
        {
            return "Scheduled";
        }
        else
        {
            return "Complete";
        }
    }
    public string GetTaskUrl(object obj)
    {
        return "TaskInfo.aspx?from=req&field=" + htTabName["task"] + "&sys_action_id=" + obj.ToString() + "&sys_request_id=" + this.ViewState["sys_request_id"];
    }
    public string GetCostTransactionUrl(object objVal)
    {
        string strValue = objVal.ToString();

        return "CostTransn.aspx?back=Req&field=" + htTabName["cost"] + "&sys_cost_id=" + strValue  + "&sys_request_id=" + this.ViewState["sys_request_id"];
    }
    public string GetCommntUrl(object obj)
    {
        return "ReqCommtInfo.aspx?from=req&field=" + htTabName["comment"] + "&CommentHTML=" + strCommentHtml + "&inline=" + this.ViewState["inline"] + "&sys_comment_id=" + obj.ToString() + "&sys_request_id=" + this.ViewState["sys_request_id"];
    }
    public string GetCommntAuthor(object objUser, object objEUser)
    {
        string strUser = objUser.ToString();
        // Falls back to the end user when the analyst name is empty.
        if (strUser != "")
        {
            return strUser;
        }
        else
        {
            return objEUser.ToString();
        }
    }
    public string GetCommntVisibleText(object obj)
    {
        // Only "1" is public. In CommentCell this is passed sys_comment_euser, not a visibility
        // flag.
        if (obj.ToString() == "1")
        {
            return "Public";
        }
        else
        {
            return "Private";
        }
    }
    public bool GetCommntDelete()
    {
        // Comments can be deleted only when deletion is allowed and the request is open.
        if (bDelComment && !bClosed)
        {
            return true;
        }

        return false;
    }

    protected void hdgData_RowIslandsPopulated(object sender, Infragistics.Web.UI.GridControls.ContainerRowEventArgs e)
    {
        // The island's parent row is a comment; opening it marks that comment as read for the
        // current user.
        DataRowView objData = (DataRowView)((Infragistics.Web.UI.DataSourceControls.WebHierarchyData)((Infragistics.Web.UI.Framework.CollectionUIObject)e.Row).DataItem).Item;
        string strCommntId = objData["sys_comment_id"].ToString();

        RequestDA.SetCommentRead(strCommntId, Session["User"].ToString());
    }

    public string GetNoTaskText()
    {
        return "No " + Application["appactionterm"] + "s";
    }
    public string GetNoCommntText()
    {
        return "No " + Application["appcommentterm"] + "s";
    }

    /// <summary>
    /// Builds one comment-grid cell. strField chooses a link to the comment or, for "delete", a
    /// delete button handled on the client.
    /// </summary>
    private class CommentCell : System.Web.UI.ITemplate
    {

        public string strField;
        public Analyst_ReqInfo ParentPage;

        public CommentCell(string field, Analyst_ReqInfo page)
        {
            strField = field;
            ParentPage = page;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            Infragistics.Web.UI.DataSourceControls.WebHierarchyData wdg = (Infragistics.Web.UI.DataSourceControls.WebHierarchyData)((Infragistics.Web.UI.TemplateContainer)container).DataItem;
            if (strField != "delete")
            {
                System.Web.UI.WebControls.HyperLink hl = new System.Web.UI.WebControls.HyperLink();
                hl.NavigateUrl = "ReqCommtInfo.aspx?from=req&field=" + ParentPage.htTabName["comment"].ToString() + "&sys_comment_id=" + ((System.Data.DataRowView)wdg.Item)["sys_comment_id"].ToString();

                if (strField == "sys_comment_user")
                {
                    hl.Text = ParentPage.GetCommntAuthor(((System.Data.DataRowView)wdg.Item)["sys_comment_user"].ToString(), ((System.Data.DataRowView)wdg.Item)["sys_comment_euser"].ToString());
                }
                else if (strField == "sys_visible_euser")
                {
                    hl.Text = ParentPage.GetCommntVisibleText(((System.Data.DataRowView)wdg.Item)["sys_comment_euser"].ToString());
                }
                else
                {
                    hl.Text = ((System.Data.DataRowView)wdg.Item)[strField].ToString();
                }
                hl.ID = "hl" + strField;
                container.Controls.Add(hl);
            }
            else
            {
                // This button is never added to the container, so the delete cell renders empty.
                System.Web.UI.WebControls.ImageButton ibDel = new System.Web.UI.WebControls.ImageButton();
                ibDel.ImageUrl = "Application_Images/16x16/delete_icon_16px.png";
                ibDel.OnClientClick = "btnDelPre_Clicked(this,'comment');return false;";
                ibDel.ToolTip = "Delete";
                // The comment id is carried in AlternateText, where the client delete handler can
                // read it.
                ibDel.AlternateText = ((System.Data.DataRowView)wdg.Item)["sys_comment_id"].ToString();
            }
        }
    }
    /// <summary>
    /// Shows a cell as plain text: short values in full, and long ones cut off with the full
    /// content in a tooltip.
    /// </summary>
    private class GridCell :  System.Web.UI.ITemplate
    {
        private Analyst_ReqInfo page;

        private string strField = "";
        public GridCell(string Field, Analyst_ReqInfo pPage)
        {
            strField = Field;
            page = pPage;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            DataRowView drRow = (DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem;
            string strText = drRow[strField].ToString();
            // Empty fields render nothing at all.
            if (strText == "")
            {
                return;
            }
            else
            {
                strText = LayUtil.RemoveTroublesomeCharacters(strText);
            }

            // The editor turns the stored markup into plain text for the label. The tooltip keeps
            // the original markup.
            Telerik.Web.UI.RadEditor radEditor1 = new Telerik.Web.UI.RadEditor();
            radEditor1.Content = strText;
            string strAttribute = radEditor1.Text;



            System.Web.UI.WebControls.Label lb = new System.Web.UI.WebControls.Label();
            lb.Text = strField;
            lb.ID = "lb" + strField;
            // Up to 14 characters are shown in full. At 15 or more, the first 12 are kept and
            // "..." is added, so a 20-character value shows as 15 characters.
            if (strAttribute.Length < 15)
            {
                lb.Text = strAttribute;
                container.Controls.Add(lb);
            }
            else
            {
                lb.Text = strAttribute.Substring(0, 12) + "...";

                Telerik.Web.UI.RadToolTip rt = new Telerik.Web.UI.RadToolTip();
                rt.ID = "tt" + strField;
                rt.TargetControlID = lb.ID;
                rt.Position = Telerik.Web.UI.ToolTipPosition.BottomCenter;
                rt.Text = strText;


                // The high z-index keeps the tooltip above the grid and any dialogs.
                rt.Style.Add("Z-Index", "20001");
                rt.Width = new System.Web.UI.WebControls.Unit("600px");


                container.Controls.Add(lb);
                container.Controls.Add(rt);
            }


        }
    }
    protected void btnCompltTask_Click(Object sender, System.Web.UI.ImageClickEventArgs e)
    {
        string strActionId = textIdH.Text;

        // Ids that are not numeric are ignored, and the dialog stays open.
        if (LayUtil.IsNumeric(strActionId))
        {
            Complete_Task(strActionId);
            dialogComComfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

            UpdateTaskList();
        }

    }
    /// <summary>
    /// Marks the task complete, resets deadlines and notifies assignees for each dependent, then
    /// closes the parent request if its class closes requests once all tasks are done. It returns
    /// early, with a message and the request left open, when a required field is empty or the
    /// current user is not the owner.
    /// </summary>
    protected void Complete_Task(string strActionId)
    {
        DataSet dsAction = RequestDA.GetActionById(strActionId);
        // If the task is not found, nothing is changed.
        if (dsAction == null || dsAction.Tables.Count <= 0 || dsAction.Tables[0].Rows.Count <= 0)
        {
            return;
        }

        DataRow drAction = dsAction.Tables[0].Rows[0];
        string strReqId = drAction["sys_request_id"].ToString();
        string strPblmId = drAction["sys_problem_id"].ToString();
        string strChgId = drAction["sys_change_id"].ToString();
        string strActdate = drAction["sys_actiondate"].ToString();

        if (strActdate != "")
        {
            // Suspensions are looked up by request, then by problem. Change tasks and orphan tasks
            // call LoadSus with no record id.
            if (strReqId != "")
            {
                LoadSus(strReqId, "", strActdate);
            }
            else if (strPblmId != "")
            {
                LoadSus("", strPblmId, strActdate);
            }
            else if (strChgId != "")
            {
                LoadSus("", "", strActdate);
            }
            else
            {
                LoadSus("", "", strActdate);
            }
            // Elapsed minutes from the task's start date to now, taking suspension periods into
            // account; listSus is filled by the LoadSus call just above, so that call must come
            // first.
            string strDur = ((int)RequestDA.GetReqDuration(strActdate, DateTime.Now, listSus)).ToString();
            // Same span counted on the 24-hour clock, with no suspension periods passed in.
            string strDur24 = ((int)RequestDA.GetReqDuration24Min(strActdate, DateTime.Now)).ToString();
            RequestDA.UpdActionComplete(strActionId, DateTime.Now, strDur, strDur24);
        }
        else
        {
            // A task with no start date is still marked complete, but both durations are recorded
            // as zero.
            RequestDA.UpdActionComplete(strActionId, DateTime.Now, "0", "0");
        }

        // Update Dependents
        DataSet dsDepnds = RequestDA.GetActionDepnd(strActionId);
        if (dsDepnds != null && dsDepnds.Tables.Count > 0)
        {
            // One timestamp is shared by every dependent, so all tasks released by this completion
            // get the same new start date.
            DateTime now = DateTime.Now;
            string strActdate24 = now.ToString();

            foreach (DataRow drDepnd in dsDepnds.Tables[0].Rows)
            {
                string strAction_id = drDepnd["sys_action_id"].ToString();
                // Only dependents that pass RequestDA.ActionPreFined have their start date and
                // deadlines reset; the rest are left untouched.
                if (RequestDA.ActionPreFined(strAction_id))
                {
                    string strLevel = "";
                    DataSet dsDepndAct = RequestDA.GetActionById(strAction_id);
                    if (dsDepndAct != null && dsDepndAct.Tables.Count > 0 && dsDepndAct.Tables[0].Rows.Count > 0)
                    {
                        strLevel = dsDepndAct.Tables[0].Rows[0]["sys_actionpriority"].ToString();
                    }


                    SqlCommand cmdsql = new SqlCommand();
                    cmdsql.CommandText = "";
                    cmdsql.CommandType = CommandType.Text;
                    string strsql = "UPDATE [action] SET sys_actiondate=@dtNow";

                    SqlParameter paramsql = new SqlParameter();
                    paramsql.ParameterName = "@dtNow";
                    paramsql.Direction = ParameterDirection.Input;
                    // Every dependent's start date is set to now, whether or not any deadline
                    // columns are recalculated.
                    paramsql.Value = now;
                    cmdsql.Parameters.Add(paramsql);

                    DataSet dsPriority = null;
                    if (strLevel != "") dsPriority = LibPriorityDA.GetPriorityInfo(strLevel);
                    double dblResHrs = 0;
                    double dblEsc1Hrs = 0;
                    double dblEsc2Hrs = 0;
                    double dblEsc3Hrs = 0;
                    if (dsPriority != null && dsPriority.Tables.Count > 0 && dsPriority.Tables[0].Rows.Count > 0)
                    {
                        DataRow drPriLev = dsPriority.Tables[0].Rows[0];
                        if (LayUtil.IsNumeric(drPriLev["sys_resolvehours"].ToString()))
                        {
                            dblResHrs = Double.Parse(drPriLev["sys_resolvehours"].ToString());
                        }
                        if (LayUtil.IsNumeric(drPriLev["sys_escalate1hours"].ToString()))
                        {
                            dblEsc1Hrs = Double.Parse(drPriLev["sys_escalate1hours"].ToString());
                        }
                        if (LayUtil.IsNumeric(drPriLev["sys_escalate2hours"].ToString()))
                        {
                            dblEsc2Hrs = Double.Parse(drPriLev["sys_escalate2hours"].ToString());
                        }
                        if (LayUtil.IsNumeric(drPriLev["sys_escalate3hours"].ToString()))
                        {
                            dblEsc3Hrs = Double.Parse(drPriLev["sys_escalate3hours"].ToString());
                        }
                    }

                    // If the priority gives no resolve or escalation hours, or there is no
                    // priority, all four deadline columns are cleared to NULL.
                    if (dblResHrs != 0 || dblEsc1Hrs != 0 || dblEsc2Hrs != 0 || dblEsc3Hrs != 0)
                    {
                        if (strActdate24 != "")
                        {
                            // These fields are read from the completed task, not the dependent, so
                            // the suspension list for the deadlines comes from the completed
                            // task's parent record.
                            strReqId = drAction["sys_request_id"].ToString();
                            strPblmId = drAction["sys_problem_id"].ToString();
                            strChgId = drAction["sys_change_id"].ToString();
                            if (strReqId != "")
                            {
                                LoadSus(strReqId, "", strActdate24);
                            }
                            else if (strPblmId != "")
                            {
                                LoadSus("", strPblmId, strActdate24);
                            }
                            else if (strChgId != "")
                            {
                                LoadSus("", "", strActdate24);
                            }
                            else
                            {
                                LoadSus("", "", strActdate24);
                            }

                            // strActdate24 came from DateTime.Now.ToString(), so this parse
                            // round-trips through the current culture's format and drops the
                            // fractional seconds.
                            DateTime dtCur24 = DateTime.Parse(strActdate24);

                            if (dblResHrs != 0)
                            {
                                // Hours become whole minutes, with the fraction cut off: 1.5 hours
                                // gives 90 minutes and 0.01 hours gives 0 minutes.
                                TimeSpan tsAdd = new TimeSpan(0, (int)(60 * dblResHrs), 0);
                                string strValue = RequestDA.GetDurationTime(strActdate24, tsAdd, listSus);
                                // An empty result from GetDurationTime clears the deadline instead
                                // of leaving the old value in place.
                                if (strValue != "")
                                {
                                    strsql = strsql + ", [sys_resolve]=@sys_resolve";

                                    paramsql = new SqlParameter();
                                    paramsql.ParameterName = "@sys_resolve";
                                    paramsql.Direction = ParameterDirection.Input;
                                    paramsql.Value = DateTime.Parse(strValue);
                                    cmdsql.Parameters.Add(paramsql);
                                }
                                else
                                {
                                    strsql = strsql + ", [sys_resolve]=NULL";
                                }
                            }
                            else
                            {
                                strsql = strsql + ", [sys_resolve]=NULL";
                            }

                            if (dblEsc1Hrs != 0)
                            {
                                TimeSpan tsAdd = new TimeSpan(0, (int)(60 * dblEsc1Hrs), 0);
                                string strValue = RequestDA.GetDurationTime(strActdate24, tsAdd, listSus);
                                if (strValue != "")
                                {
                                    strsql = strsql + ", [sys_escalate1]=@sys_escalate1";

                                    paramsql = new SqlParameter();
                                    paramsql.ParameterName = "@sys_escalate1";
                                    paramsql.Direction = ParameterDirection.Input;
                                    paramsql.Value = DateTime.Parse(strValue);
                                    cmdsql.Parameters.Add(paramsql);
                                }
                                else
                                {
                                    strsql = strsql + ", [sys_escalate1]=NULL";
                                }
                            }
                            else
                            {
                                strsql = strsql + ", [sys_escalate1]=NULL";
                            }

                            if (dblEsc2Hrs != 0)
                            {
                                TimeSpan tsAdd = new TimeSpan(0, (int)(60 * dblEsc2Hrs), 0);
                                string strValue = RequestDA.GetDurationTime(strActdate24, tsAdd, listSus);
                                if (strValue != "")
                                {
                                    strsql = strsql + ", [sys_escalate2]=@sys_escalate2";

                                    paramsql = new SqlParameter();
                                    paramsql.ParameterName = "@sys_escalate2";
                                    paramsql.Direction = ParameterDirection.Input;
                                    paramsql.Value = DateTime.Parse(strValue);
                                    cmdsql.Parameters.Add(paramsql);
                                }
                                else
                                {
                                    strsql = strsql + ", [sys_escalate2]=NULL";
                                }
                            }
                            else
                            {
                                strsql = strsql + ", [sys_escalate2]=NULL";
                            }

                            if (dblEsc3Hrs != 0)
                            {
                                TimeSpan tsAdd = new TimeSpan(0, (int)(60 * dblEsc3Hrs), 0);
                                string strValue = RequestDA.GetDurationTime(strActdate24, tsAdd, listSus);
                                if (strValue != "")
                                {
                                    strsql = strsql + ", [sys_escalate3]=@sys_escalate3";

                                    paramsql = new SqlParameter();
                                    paramsql.ParameterName = "@sys_escalate3";
                                    paramsql.Direction = ParameterDirection.Input;
                                    paramsql.Value = DateTime.Parse(strValue);
                                    cmdsql.Parameters.Add(paramsql);
                                }
                                else
                                {
                                    strsql = strsql + ", [sys_escalate3]=NULL";
                                }
                            }
                            else
                            {
                                strsql = strsql + ", [sys_escalate3]=NULL";
                            }
                        }
                        else
                        {
                            strsql = strsql + ", [sys_resolve]=NULL";
                            strsql = strsql + ", [sys_escalate1]=NULL";
                            strsql = strsql + ", [sys_escalate2]=NULL";
                            strsql = strsql + ", [sys_escalate3]=NULL";
                        }
                    }
                    else
                    {
                        strsql = strsql + ", [sys_resolve]=NULL";
                        strsql = strsql + ", [sys_escalate1]=NULL";
                        strsql = strsql + ", [sys_escalate2]=NULL";
                        strsql = strsql + ", [sys_escalate3]=NULL";
                    }

                    // Each SET clause above is either a named parameter or a literal NULL, so the
                    // parameter list always matches the SQL text.
                    strsql = strsql + " WHERE [sys_action_id]=@sys_action_id";

                    paramsql = new SqlParameter();
                    paramsql.ParameterName = "@sys_action_id";
                    paramsql.Direction = ParameterDirection.Input;
                    paramsql.Value = strAction_id;
                    cmdsql.Parameters.Add(paramsql);

                    cmdsql.CommandText = strsql;
                    // The dependent is saved before its assignee is emailed, so the email reflects
                    // the new dates.
                    LayUtilDA.RunSqlCmd(cmdsql);


                    DataSet dsActInfo = RequestDA.GetReqActionInfo(strAction_id);
                    if (dsActInfo != null && dsActInfo.Tables.Count > 0 && dsActInfo.Tables[0].Rows.Count > 0)
                    {
                        DataRow drAct = dsActInfo.Tables[0].Rows[0];
                        string strAnsyname = drAct["sys_username"].ToString();

                        DataSet dsUser = UserDA.GetUserInfo(strAnsyname);
                        if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
                        {
                            string strEmail = dsUser.Tables[0].Rows[0]["sys_email"].ToString();
                            if (strEmail != "")
                            {
                                // The email template follows the first numeric parent id, checked
                                // in this order: request, then problem, then change. Each branch
                                // also needs its own application flag to be "true".
                                if (LayUtil.IsNumeric(drAct["sys_request_id"].ToString())
                                    && Application["appemailuserassignaction"].ToString() == "true")
                                {
                                    LayUtil.SendOutEmail(Application,
                                        "action_assign_notify",
                                        strEmail,
                                        strAnsyname,
                                        "",
                                        "request",
                                        drAct["sys_request_id"].ToString(),
                                        drAct["sys_requestclass_id"].ToString(),
                                        RequestDA.GetReqActionMailCmd(strAction_id));
                                }
                                else if (LayUtil.IsNumeric(drAct["sys_problem_id"].ToString())
                                    && Application["appemailproblemuserassignaction"].ToString() == "true")
                                {
                                    LayUtil.SendOutEmail(Application,
                                        "actionproblem_assign_notify",
                                        strEmail,
                                        strAnsyname,
                                        "",
                                        "problem",
                                        drAct["sys_problem_id"].ToString(),
                                        "",
                                        ProblemDA.GetProblemActionMailCmd(strAction_id));
                                }
                                else if (LayUtil.IsNumeric(drAct["sys_change_id"].ToString())
                                    && Application["appemailchangeuserassignaction"].ToString() == "true")
                                {
                                    LayUtil.SendOutEmail(Application,
                                        "actionchange_assign_notify",
                                        strEmail,
                                        strAnsyname,
                                        "",
                                        "change",
                                        drAct["sys_change_id"].ToString(),
                                        "",
                                        ChangeDA.GetChgActionMailCmd(strAction_id));
                                }
                                else
                                {
                                    // If no branch above sends anything, including when a parent
                                    // id is present but its flag is off, a request-style notice
                                    // with no record id is sent whenever the request flag is on.
                                    if (Application["appemailuserassignaction"].ToString() == "true")
                                    {
                                        LayUtil.SendOutEmail(Application,
                                            "action_assign_notify",
                                            strEmail,
                                            strAnsyname,
                                            "",
                                            "request",
                                            "",
                                            "",
                                            RequestDA.GetReqActionMailCmd(strAction_id));
                                    }
                                }
                            }
                        }
                    }

                }
            }
        }

        string strMessage = "";

        // The completed task's request id is read again because the dependents loop reassigns
        // strReqId.
        strReqId = drAction["sys_request_id"].ToString();

        if (LayUtil.IsNumeric(strReqId))
        {
            // Stored so that the grid URL builders point at the request this task belongs to.
            ViewState["sys_request_id"] = strReqId;
            //检查关联的请求类型
            DataSet dsReqClass = RequestDA.GetReqClassByReqId(strReqId);
            if (dsReqClass != null && dsReqClass.Tables.Count > 0 && dsReqClass.Tables[0].Rows.Count > 0)
            {
                DataRow drReqClass = dsReqClass.Tables[0].Rows[0];
                string chkCloseOnTaskComplete = drReqClass["sys_requestclass_closeontaskscomplete"].ToString();
                string strIncompleteTasks = drReqClass["IncompleteCount"].ToString();

                // The request is closed only when its class allows closing on task completion and
                // the database reports no incomplete tasks left.
                if ((chkCloseOnTaskComplete == "1") && (strIncompleteTasks == "0"))
                {
                    string strTxt = SysDA.GetSettingValue("requestspawnclose", Application);
                    //检查是否需要关闭Request

                    string strObj;
                    DataSet dsRequest = RequestDA.GetReqFullInfoById(strReqId);
                    string strRequestId = "";
                    string strRequestDate = "";
                    string strRequestPriority = "";
                    string strSpawnCount = "";
                    string strLinkCount = "";
                    if (dsRequest != null && dsRequest.Tables.Count > 0 && dsRequest.Tables[0].Rows.Count > 0)
                    {
                        DataRow drRequest = dsRequest.Tables[0].Rows[0];
                        strRequestId = drRequest["sys_requestclass_id"].ToString();
                        strRequestDate = drRequest["sys_requestdate"].ToString();
                        strRequestPriority = drRequest["sys_requestpriority"].ToString();
                        strSpawnCount = drRequest["spawncount"].ToString();
                        strLinkCount = drRequest["linkcount"].ToString();

                        if (strRequestId != "")
                        {

                            strObj = FormDesignerDA.LoadClassFormXML("sys_requestclass_xmluserform", strRequestId);
                            XmlDocument xdClassForm = new XmlDocument();
                            xdClassForm.LoadXml(strObj);

                            foreach (XmlElement xmlNode in xdClassForm.DocumentElement.ChildNodes)
                            {
                                // Only child elements whose names start with neither "sys_field"
                                // nor "field" are checked. The length tests keep Substring from
                                // throwing on short names.
                                if ((xmlNode.Name.Length < 9 || xmlNode.Name.Substring(0, 9) != "sys_field")
                                    && (xmlNode.Name.Length < 5 || xmlNode.Name.Substring(0, 5) != "field"))
                                {
                                    string strAttrVal = xmlNode.GetAttribute("closereq");
                                    if (strAttrVal == "true")
                                    {
                                        // The element's inner text is used as a column name in the
                                        // request row; an empty value stops the close and shows
                                        // which field is required.
                                        if (drRequest[xmlNode.InnerText].ToString() == "")
                                        {
                                            strMessage = "You must specify the '" + xmlNode.GetAttribute("caption") + "' field before closing the related " + Application["apprequestterm"] + ".";
                                            ShowMsg(strMessage);
                                            return;
                                        }
                                    }
                                }
                            }
                        }

                        // With close-by-owner turned on, the request can only be closed by its
                        // owner.
                        if (SysDA.GetSettingValue("appclosebyowner", Application) == "true"
                            && drRequest["sys_ownedby"].ToString() != Session["User"].ToString())
                        {
                            strMessage = "Sorry, the related " + Application["apprequestterm"] + " can only be closed by the owner.";
                            ShowMsg(strMessage);
                            return;
                        }

                    }


                    // When the spawn-close setting is empty, a request that still has spawned
                    // requests cannot be closed. Any non-empty setting allows the close.
                    if (strTxt == "" && strSpawnCount != "0")
                    {
                        ShowMsg("You cannot close the related " + Application["apprequestterm"] + " as it contains spawned " + Application["apprequestterm"] + "s that are not yet closed.");
                        return;
                    }
                    else if (strMessage == "")
                    {
                        CloseRequest(strReqId);
                        // Response.Redirect ends the request by default, so nothing after it runs,
                        // and btnCompltTask_Click never reaches UpdateTaskList.
                        Response.Redirect("UserRequest.aspx");
                    }
                }
            }
        }
    }
    private void CloseRequest(string strReqId)
    {
        DataSet dsReq = RequestDA.GetReqWithEUser(strReqId);
        if (dsReq != null && dsReq.Tables.Count > 0 && dsReq.Tables[0].Rows.Count > 0)
        {
            DataRow drReq = dsReq.Tables[0].Rows[0];

            // Status "0" is treated as already closed, so closing again does nothing and writes no
            // audit entry.
            if (drReq["sys_requeststatus"].ToString() != "0")
            {
                string strSLAStatus = "0";
                // SLA is "1" when closed on or before the resolve deadline, "-1" when closed after
                // it, and "0" when there is no deadline.
                if (drReq["sys_resolve"].ToString() != "")
                {
                    DateTime d = DateTime.Parse(drReq["sys_resolve"].ToString());
                    if (DateTime.Compare(d, DateTime.Now) >= 0)
                    {
                        strSLAStatus = "1";
                    }
                    else
                    {
                        strSLAStatus = "-1";
                    }
                }

                // LoadSus must run before GetReqDuration, which reads listSus.
                LoadSus(strReqId, "", drReq["sys_requestdate"].ToString());

                string strDur = ((int)RequestDA.GetReqDuration(drReq["sys_requestdate"].ToString(), DateTime.Now, listSus)).ToString();
                string strDur24 = ((int)RequestDA.GetReqDuration24Min(drReq["sys_requestdate"].ToString(), DateTime.Now)).ToString();
                RequestDA.UpdReqComplete(strReqId, "0", DateTime.Now, strDur, strDur24, strSLAStatus);

                DataSet dsStatus = LibReqStatusDA.GetReqStatusList("Closed");
                string strStatus = "";
                if (dsStatus != null && dsStatus.Tables.Count > 0 && dsStatus.Tables[0].Rows.Count > 0)
                {
                    strStatus = dsStatus.Tables[0].Rows[0]["sys_status"].ToString();
                    if (strStatus == "") strStatus = "Closed";
                    // The audit value is the code "0" followed by the configured closed-status
                    // name, for example "0 - Closed". It stays empty when no "Closed" status row
                    // is found.
                    strStatus = "0 - " + strStatus;
                }

                // The old status is taken from the page's current values, not from drReq.
                string strReqStatus = GetValue("sys_requeststatus");
                if (GetValue("StatusName") != "") strReqStatus += " - " + GetValue("StatusName");
                RequestDA.InsReqAudit(strReqId, DateTime.Now, Session["User"].ToString(), "Status Changed", "sys_requeststatus", strReqStatus, strStatus);

            }
        }
    }
    
    /// <summary>
    /// Sends notifications based on the new status. When its sys_suspend is "2" it sends the close
    /// emails, even if the status has not changed. Otherwise it sends change emails only when the
    /// status differs from drRequest's current value.
    /// </summary>
    private void SendEmailRequestStatusChangeNotification(DataRow drRequest, string newStatus)
    {
        // drRequest must still hold the old status, so call this before the row is updated.
        string oldStatus = Convert.ToString(drRequest["sys_requeststatus"]);
        string strReqId = Convert.ToString(drRequest["sys_request_id"]);
        string strReqClass = Convert.ToString(drRequest["sys_requestclass_id"]);

        DataSet dsReqInfo = LibReqStatusDA.GetReqStatusById(newStatus);
        if (dsReqInfo != null && dsReqInfo.Tables.Count > 0 && dsReqInfo.Tables[0].Rows.Count > 0)
        {
            string strSuspneded = Convert.ToString(dsReqInfo.Tables[0].Rows[0]["sys_suspend"]);
            //close
            if (strSuspneded == "2")
            {
                if (Application["appemailcloseusergroupflag"].ToString() == "true")
                {
                    string strAnsyGroup = drRequest["sys_assignedtoanalgroup"].ToString();
                    if (strAnsyGroup != "")
                    {
                        DataSet dsUserGrp = UserDA.GetUserInGrpFullInfo(strAnsyGroup);
                        if (dsUserGrp != null && dsUserGrp.Tables.Count > 0 && dsUserGrp.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow drUserGrp in dsUserGrp.Tables[0].Rows)
                            {
                                string strEmailGrp = Convert.ToString(drUserGrp["sys_email"]);
                                if (!string.IsNullOrEmpty(strEmailGrp))
                                {
                                    // Every group member who has an email address gets an
                                    // individual message. Members without one are skipped
                                    // silently.
                                    LayUtil.SendOutEmail(Application, "req_close_usergroup", strEmailGrp, drUserGrp["sys_username"].ToString(), "", "request", strReqId, strReqClass, RequestDA.GetReqMailCmd(strReqId));
                                }
                            }
                        }
                    }
                }

                if (Application["appemailcloseenduserflag"].ToString() == "true")
                {
                    string strEUser = drRequest["sys_eusername"].ToString();
                    if (strEUser != "")
                    {
                        DataSet dsEUser = UserDA.GetEUserInfo(strEUser);
                        if (dsEUser != null && dsEUser.Tables.Count > 0 && dsEUser.Tables[0].Rows.Count > 0)
                        {
                            string strEmailEUser = Convert.ToString(dsEUser.Tables[0].Rows[0]["sys_email"]);
                            if (!string.IsNullOrEmpty(strEmailEUser))
                            {
                                string strSignature = "";
                                if (Application["appemailcloseenduserflagsignature"].ToString() == "true")
                                {
                                    // The signature is the current user's name, and only when the
                                    // signature flag is on.
                                    strSignature = Session["User"].ToString();
                                }
                                LayUtil.SendOutEmail(Application, "req_close_enduser", strEmailEUser, "", strEUser, "request", strReqId, strReqClass, RequestDA.GetReqMailCmd(strReqId), strSignature);
                            }
                        }
                    }
                }

                if (Application["appemailcloseownerflag"].ToString() == "true")
                {
                    string strOwn = drRequest["sys_ownedby"].ToString();
                    if (strOwn != "")
                    {
                        DataSet dsUser = UserDA.GetUserInfo(strOwn);
                        if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
                        {
                            string strUserEmail = Convert.ToString(dsUser.Tables[0].Rows[0]["sys_email"]);
                            if (!string.IsNullOrEmpty(strUserEmail))
                            {
                                LayUtil.SendOutEmail(Application, "req_close_requestowner", strUserEmail, "", strOwn, "request", strReqId, strReqClass, RequestDA.GetReqMailCmd(strReqId));
                            }
                        }
                    }
                }
            }
            //change
            else if (oldStatus != newStatus)
            {
                if (Application["appemailchangestatususergroupflag"].ToString() == "true")
                {
                    string strAnsyGroup = Convert.ToString(drRequest["sys_assignedtoanalgroup"]);
                    if (strAnsyGroup != "")
                    {
                        DataSet dsUserGrp = UserDA.GetUserInGrpFullInfo(strAnsyGroup);
                        if (dsUserGrp != null && dsUserGrp.Tables.Count > 0 && dsUserGrp.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow drUserGrp in dsUserGrp.Tables[0].Rows)
                            {
                                string strEmailGrp = Convert.ToString(drUserGrp["sys_email"]);
                                if (!string.IsNullOrEmpty(strEmailGrp))
                                {
                                    LayUtil.SendOutEmail(Application, "req_changestatus_usergroup", strEmailGrp, drUserGrp["sys_username"].ToString(), "", "request", strReqId, strReqClass, RequestDA.GetReqMailCmd(strReqId));
                                }
                            }
                        }
                    }
                    
                }

                if (Application["appemailchangestatusenduserflag"].ToString() == "true")
                {
                    string strEUserTrigger = dsReqInfo.Tables[0].Rows[0]["sys_status_value"].ToString();
                    // The end user is notified only when the new status's sys_status_value is
                    // exactly the string "True".
                    if (strEUserTrigger == "True")
                    {
                        string strUserEnd = Convert.ToString(drRequest["sys_eusername"]);
                        if (strUserEnd != "")
                        {
                            DataSet dsEUser = UserDA.GetEUserInfo(strUserEnd);
                            if (dsEUser != null && dsEUser.Tables.Count > 0 && dsEUser.Tables[0].Rows.Count > 0)
                            {
                                string strEmailEUser = Convert.ToString(dsEUser.Tables[0].Rows[0]["sys_email"]);
                                if (!string.IsNullOrEmpty(strEmailEUser))
                                {
                                    string strSignature = "";
                                    if (Application["appemailchangestatusenduserflagsignature"].ToString() == "true")
                                    {
                                        strSignature = Session["User"].ToString();
                                    }
                                    LayUtil.SendOutEmail(Application, "req_changestatus_enduser", strEmailEUser, "", strUserEnd, "request", strReqId, strReqClass, RequestDA.GetReqMailCmd(strReqId), strSignature);
                                }
                            }
                        }
                    }

                }

                if (Application["appemailchangestatusrequestownerflag"].ToString() == "true")
                {
                    string strUserOwnerTrigger = dsReqInfo.Tables[0].Rows[0]["sys_status_ownervalue"].ToString();
                    // The owner is notified only when the new status's sys_status_ownervalue is
                    // exactly the string "True".
                    if (strUserOwnerTrigger == "True")
                    {
                        string strUserOwner = Convert.ToString(drRequest["sys_ownedby"]);
                        if (strUserOwner != "")
                        {
                            DataSet dsUser = UserDA.GetUserInfo(strUserOwner);
                            if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
                            {
                                string strUserEmail = Convert.ToString(dsUser.Tables[0].Rows[0]["sys_email"]);
                                if (!string.IsNullOrEmpty(strUserEmail))
                                {
                                    LayUtil.SendOutEmail(Application, "req_changestatus_requestowner", strUserEmail, strUserOwner, "", "request", strReqId, strReqClass, RequestDA.GetReqMailCmd(strReqId));
                                }
                            }
                        }
                    }
                }
            }
        }

    }
}
