/*
 * Code-behind for a page that shows and edits one problem record. It rebuilds the comment and cost
 * tabs, putting each list's row count in its tab title. It also builds link URLs and display text
 * for the grid templates, and handles postbacks that delete a listed item, complete a task or
 * switch the history field. ViewState["sys_problem_id"] identifies the problem throughout.
 * UpdateCommntList sets bClosed, which GetCommntDelete then reads, so the delete handler's comment
 * branch depends on that order. Completing a task stamps its elapsed time, then re-dates its
 * predefined dependent actions, recomputes their SLA due times and emails their assignees;
 * CheckBusinessRule separately collects field values from matching enabled problem rules into
 * htBRVal.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;
using System.Xml;
using Telerik.Web.UI;

/// <summary>
/// Summary description for EProblemInfo.
/// 
/// This show/ edit the info of a problem
/// </summary>
public partial class EProblemInfo : System.Web.UI.Page {

    public string strBackImg = "";

    public string strNewPK = "";
    public bool bAllowChange = true;

    /// <summary>
    /// Starts true and is cleared only by UpdateCommntList, when the problem's status id is one of
    /// the open statuses; GetCommntDelete refuses deletion until that has happened.
    /// </summary>
    public bool bClosed = true;

    public string strTabHeight = "200";

    /// <summary>
    /// load the prob comments into the tree view
    /// </summary>
    void UpdateCommntList() {

        // Keys are the open status ids; the "true" value is only a marker, since lookups just test
        // for non-null. Hashtable.Add throws if the same id comes back twice.
        Hashtable htStatus = new Hashtable();
        DataSet dsStatus = ProblemDA.GetOpenStatus();
        if (dsStatus != null && dsStatus.Tables.Count > 0) {
            foreach (DataRow drStatus in dsStatus.Tables[0].Rows) {
                htStatus.Add(drStatus["sys_problem_status_id"].ToString(), "true");
            }
        }

        // The problem counts as open only when its row exists and its status id is in the set; a
        // missing problem or an unknown status leaves bClosed true.
        DataSet dsProblem = ProblemDA.GetProblemById(ViewState["sys_problem_id"].ToString());
        if (dsProblem != null && dsProblem.Tables.Count > 0
            && dsProblem.Tables[0].Rows.Count > 0
            && htStatus[dsProblem.Tables[0].Rows[0]["sys_problem_status"].ToString()] != null) {
            bClosed = false;
        }

        string strShowCommntGroup = "1";
        UserDA.GetEUserInfo(Session["User"].ToString());
        DataSet dsTickets;

        // strShowCommntGroup is fixed at "1" just above, so the group-aware query is the one
        // taken; the per-user query runs only if that value is changed.
        if (strShowCommntGroup == "1") {
            dsTickets = ProblemDA.GetCommentByProblemIdWithGrpRes(ViewState["sys_problem_id"].ToString(), Session["User"].ToString());
        }
        else {
            dsTickets = ProblemDA.GetCommentByProblemIdUser(ViewState["sys_problem_id"].ToString(), Session["User"].ToString());
        }

        //display the date time according user's timezone
        if (SysDA.GetSettingValue("applocaltime", this.Application) == "true" && dsTickets != null && dsTickets.Tables.Count > 0) {
            // Each comment date is shifted by the session offset in minutes, e.g. UtcTimeset
            // "-300" turns 14:00 into 09:00; "+0", empty or null keep a shift of 0. Only the rows
            // of this DataSet change before they are handed to the control.
            int intBiasTime;
            foreach (DataRow dr in dsTickets.Tables[0].Rows) {
                intBiasTime = 0;
                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null) {
                    intBiasTime = Convert.ToInt32(Session["UtcTimeset"]);
                }
                dr["sys_commentdate"] = Convert.ToDateTime(dr["sys_commentdate"]).AddMinutes(intBiasTime);
            }
        }

        // Cleared first so that calling this again after a delete replaces the comment control
        // instead of adding a second one.
        hdgCommCell.Controls.Clear();
        // bClosed must already be worked out above, because the control receives it together with
        // bDelComment, the problem id, the tab names and the adjusted comments.
        Control uc = LayUtil.LoadControl(this.Page, "EProblemHdgCommt.ascx", new object[] {
            ViewState["sys_problem_id"].ToString(),
            htTabName,
            dsTickets,
            bClosed,
            bDelComment });

        hdgCommCell.Controls.Add(uc);

        //change tab title
        ContentTabItem tab = (ContentTabItem)(htTabs["comment"]);
        // Shows the count in the tab title, e.g. "Comments (3)"; this relies on dsTickets holding
        // at least one table.
        tab.Text = htTabText["comment"] + " (" + dsTickets.Tables[0].Rows.Count
            + ")";
    }

    /// <summary>
    /// with specific, goto request info page.
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public string GetReqUrl(Object obj) {
        // obj is the request id; field carries the link tab name so the target page can come back
        // to this tab, and from=problem names this page as the origin.
        return ("ReqInfo.aspx?field=" + htTabName["link"]
            + "&from=problem&sys_problem_id=" + ViewState["sys_problem_id"].ToString()
            + "&sys_request_id=" + obj.ToString());
    }

    /// <summary>
    /// Unlike the other link builders, this one reads sys_request_id from ViewState and marks the
    /// origin as from=req, with obj as the problem id to open.
    /// </summary>
    public string GetProblemUrl(Object obj) {
        return ("ProblemInfo.aspx?field=" + htTabName["link"]
            + "&from=req&sys_request_id=" + ViewState["sys_request_id"].ToString()
            + "&sys_problem_id=" + obj.ToString());
    }

    /// <summary>
    /// obj is the change id; the current problem id goes along so the change page can link back.
    /// </summary>
    public string GetChangeUrl(Object obj) {
        return ("ChangeInfo.aspx?field=" + htTabName["link"]
            + "&from=problem&sys_problem_id=" + ViewState["sys_problem_id"].ToString()
            + "&sys_change_id=" + obj.ToString());
    }

    /// <summary>
    /// Rebuilds the cost tab: total label first, then the cost rows with local-time dates, then the
    /// tab title count.
    /// </summary>
    void UpdateCostList() {
        //clearup the data set
        dgCost.ClearDataSource();

        //DisplayTotalCost
        DataSet dsTotalCost = CostDA.GetProblemTotalCost(ViewState["sys_problem_id"].ToString());
        if (dsTotalCost != null && dsTotalCost.Tables.Count > 0
            && dsTotalCost.Tables[0].Rows.Count > 0) {
            // The total is formatted with the configured currency setting; when no total row comes
            // back, the label is the currency setting followed by "0.00", e.g. "Total: $0.00" for
            // "$".
            lbCost.Text = "Total: " + CostDA.FormatCost(dsTotalCost.Tables[0].Rows[0]["CostTotal"],
                SysDA.GetSettingValue("appcostcurrency", this.Application));
        }
        else {
            lbCost.Text = "Total: " + SysDA.GetSettingValue("appcostcurrency", this.Application)
                + "0.00";
        }

        DataSet ds = CostDA.GetProblemCost(ViewState["sys_problem_id"].ToString());
        //apply local time
        if (SysDA.GetSettingValue("applocaltime", this.Application) == "true" && ds != null && ds.Tables.Count > 0) {
            int intBiasTime;
            foreach (DataRow dr in ds.Tables[0].Rows) {
                intBiasTime = 0;
                // Same offset rule as for comments: an offset of "+0", null or empty leaves the
                // cost date as stored, while "60" moves 10:00 to 11:00.
                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != null && Session["UtcTimeset"].ToString() != "") {
                    intBiasTime = Convert.ToInt32(Session["UtcTimeset"]);
                }
                dr["sys_cost_date"] = Convert.ToDateTime(dr["sys_cost_date"]).AddMinutes(intBiasTime);
            }
        }

        dgCost.DataSource = ds;
        dgCost.DataBind();

        //change tab title
        ContentTabItem tab = (ContentTabItem)(htTabs["cost"]);
        // The count is read back from the bound DataSource, so it matches the rows just bound; a
        // null cost DataSet would fail here.
        tab.Text = htTabText["cost"] + " ("
            + ((DataSet)dgCost.DataSource).Tables[0].Rows.Count
            + ")";

    }


    //Handles the Click event of the btnDel control.
    protected void btnDel_Click(object sender, ImageClickEventArgs e) {

        // textItemH names the kind of item to delete and textIdH its id; each branch deletes,
        // hides the confirm dialog and rebinds only its own list.
        if (textItemH.Text == "attach") {
            //get it id for delete
            string strId = textIdH.Text;
            // The attachment is deleted by problem id together with file id.
            ProblemDA.DelProblemFile(ViewState["sys_problem_id"].ToString(), strId);

            //disable popup
            dialogDelConfirm.WindowState = DialogWindowState.Hidden;

            //show the new file list
            UpdateAttachList();
        }
        else if (textItemH.Text == "callback") {
            string strId = textIdH.Text;
            // Only a callback, cost or task that this problem has.
            if (LayUtil.ListsValue(ProblemDA.GetProblemCallback(ViewState["sys_problem_id"].ToString()), "sys_callback_id", strId))
                ProblemDA.DeleteProblemCallback(strId);
            dialogDelConfirm.WindowState = DialogWindowState.Hidden;
            UpdateCallbackList();
        }
        else if (textItemH.Text == "cost") {
            string strId = textIdH.Text;
            // The cost's transactions are deleted before the cost itself, and both only when the
            // id is among this problem's costs.
            if (LayUtil.ListsValue(CostDA.GetProblemCost(ViewState["sys_problem_id"].ToString()), "sys_cost_id", strId)) {
                CostDA.DelCostTransactions(strId);
                CostDA.DelCost(strId);
            }

            dialogDelConfirm.WindowState = DialogWindowState.Hidden;
            UpdateCostList();

        }
        else if (textItemH.Text == "comment") {
            string strId = textIdH.Text;
            // Only where the list offers deletion, and only a comment that it lists for this problem.
            DataSet dsComm = GetCommntDelete() ? ProblemDA.GetCommentByProblemIdWithGrpRes(ViewState["sys_problem_id"].ToString(), Session["User"].ToString()) : null;
            // When GetCommntDelete is false, dsComm is null and nothing is deleted, but the dialog
            // is still hidden and the list refreshed.
            if (dsComm != null && dsComm.Tables.Count > 0) {
                foreach (DataRow dr in dsComm.Tables[0].Rows) {
                    // Only a row whose id equals the posted id triggers the delete.
                    if (dr["sys_comment_id"].ToString() == strId)
                        RequestDA.DelComment(strId);
                }
            }

            dialogDelConfirm.WindowState = DialogWindowState.Hidden;
            // Rebuilding the list also recomputes bClosed and the comment count in the tab title.
            UpdateCommntList();

        }
        else if (textItemH.Text == "task") {
            string strId = textIdH.Text;
            // The task must appear in this problem's task list before RequestDA.DelTask is called.
            if (LayUtil.ListsValue(ProblemDA.GetProblemTask(ViewState["sys_problem_id"].ToString()), "sys_action_id", strId))
                RequestDA.DelTask(strId);

            dialogDelConfirm.WindowState = DialogWindowState.Hidden;
            UpdateTaskList();

        }
    }

    /// <summary>
    /// Rebinds the history grid for the chosen field name.
    /// </summary>
    protected void ddField_ValueChanged(object sender, DropDownValueChangedEventArgs e) {
        WebDropDown ddField = (WebDropDown)sender;
        UpdateHistoryList(ddField.SelectedValue);

        //user is switching field in the history, we need check whether the tab selection need be set.
        WebTab webTab = (WebTab)phCtrls.FindControl("tabMain");
        if (webTab != null) {
            // The postback would otherwise leave a different tab showing, so the history tab is
            // selected again by the index stored for it in htTabs.
            webTab.SelectedIndex = ((ContentTabItem)(htTabs["history"])).Index;
        }
    }

    public string GetCallbackUrl(Object objVal) {
        string strVal = objVal.ToString();

        // objVal is the callback id; the problem id is added so the callback page knows its
        // parent.
        return ("ProblemCallbackInfo.aspx?field=" + htTabName["callback"]
            + "&sys_callback_id=" + strVal
            + "&sys_problem_id=" + ViewState["sys_problem_id"].ToString());
    }

    public string GetCallbackStatus(Object objVal) {
        string strVal = objVal.ToString();
        // The comparison ignores case, so "True" and "TRUE" give Enabled; any other value,
        // including empty, gives Disabled.
        if (strVal.ToLower() == "true") {
            return "Enabled";
        }
        else {
            return "Disabled";
        }
    }
    public string GetTaskStatus(Object objVal) {
        string strVal = objVal.ToString();
        // Only exactly "0" means Scheduled; every other value, including empty or "2", is shown as
        // Complete.
        if (strVal == "0") {
            return "Scheduled";
        }
        else {
            return "Complete";
        }
    }

    public string GetTaskUrl(Object obj) {

        // Unlike the other builders, ViewState["sys_problem_id"] is concatenated directly, so a
        // missing value gives an empty id rather than an exception.
        return "TaskInfo.aspx?from=problem&field=" + htTabName["task"]
            + "&sys_action_id=" + obj.ToString()
            + "&sys_problem_id=" + ViewState["sys_problem_id"];
    }

    public string GetCostTransactionUrl(Object objVal) {
        string strVal = objVal.ToString();
        // back=Problem tells the cost transaction page where to return, and field names the cost
        // tab.
        return ("CostTransn.aspx?back=Problem&field=" + htTabName["cost"]
            + "&sys_cost_id=" + strVal
            + "&sys_problem_id=" + ViewState["sys_problem_id"]);
    }

    public string GetCommntUrl(Object obj) {

        // The inline flag from ViewState is passed on unchanged, so the comment page opens in the
        // same mode as this one.
        return "EProblemCommtInfo.aspx?from=problem&field=" + htTabName["comment"]
            + "&inline=" + ViewState["inline"]
            + "&sys_comment_id=" + obj.ToString()
            + "&sys_problem_id=" + ViewState["sys_problem_id"];
    }

    public string GetCommntAuthor(Object objUser, Object objEUser) {
        string strUser = objUser.ToString();
        // The first author value wins whenever it is non-empty; only an empty one falls back to
        // the second.
        if (strUser != "") {
            return strUser;
        }
        else {
            return objEUser.ToString();
        }
    }

    public string GetCommntVisibleText(Object obj) {
        // Only "1" is Public; "0", empty or any other value shows Private.
        if (obj.ToString() == "1") {
            return "Public";
        } else {
            return "Private";
        }
    }

    public bool GetCommntDelete() {
        // Both conditions are needed: deletion must be allowed by bDelComment and the problem must
        // be open, which UpdateCommntList decides.
        if (bDelComment && !bClosed) {
            return true;
        }

        return false;
    }

    protected void hdgData_RowIslandsPopulated(object sender, Infragistics.Web.UI.GridControls.ContainerRowEventArgs e) {
        //when tree is populated
        //Get the default view
        DataRowView drv = (DataRowView)((Infragistics.Web.UI.DataSourceControls.WebHierarchyData)e.Row.DataItem).Item;

        //Read it
        string strId = drv["sys_comment_id"].ToString();
        // When a comment row's child rows are populated, that comment is marked read for the
        // current user, so expanding a row counts as reading it.
        RequestDA.SetCommentRead(strId, Session["User"].ToString());
    }

    public string GetNoReqText() {
        // The plural is formed by appending "s" to the configured term, e.g. "Request" gives "No
        // Requests".
        return "No " + Application["apprequestterm"] + "s";
    }

    public string GetNoTaskText() {
        return "No " + Application["appactionterm"] + "s";
    }

    public string GetNoCommntText() {
        return "No " + Application["appcommentterm"] + "s";
    }

    /// <summary>
    /// Grid cell template that shows a field's text, shortened with a tooltip when long; one
    /// instance serves one field name.
    /// </summary>
    private class GridCell : ITemplate {

        private EProblemInfo page;
        private string strField = "";

        public GridCell(string Field, EProblemInfo pPage) {
            strField = Field;
            page = pPage;
        }

        public void InstantiateIn(System.Web.UI.Control container) {
            // The container's data item is a DataRowView; an empty field adds no controls at all.
            string strVal = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[strField].ToString();
            if (strVal == "") {
                return;
            }
            strVal = LayUtil.RemoveTroublesomeCharacters(strVal);

            // A RadEditor is used only as a converter: its Content takes the markup and its Text
            // gives back the plain text that is measured and shown.
            RadEditor radComment = new RadEditor();
            radComment.Content = strVal;
            string strTmp = radComment.Text;

            Label lb = new Label();
            // The field name here is a placeholder; every path below replaces it before the label
            // is added.
            lb.Text = strField;
            lb.ID = "lb" + strField;

            // Plain text under 15 characters is shown whole with no tooltip; 15 or more is cut to
            // 12 characters plus "...", e.g. a 40-character text becomes 15 characters.
            if (strTmp.Length < 15) {
                lb.Text = strTmp;
                container.Controls.Add(lb);
                return;
            }
            else {
                lb.Text = strTmp.Substring(0, 12) + "...";
            }

            // The tooltip gets the full cleaned value, markup included, and is tied to the label
            // through the label's ID.
            RadToolTip rtt = new RadToolTip();
            rtt.ID = "tt" + strField;
            rtt.TargetControlID = lb.ID;
            rtt.Position = ToolTipPosition.BottomCenter;
            rtt.Text = strVal;

            // The large z-index and fixed width keep the long tooltip above surrounding grid
            // content.
            rtt.Style["Z-Index"] = "20001";
            rtt.Width = new Unit("600px");

            container.Controls.Add(lb);
            container.Controls.Add(rtt);
        }
    }

    //Handles the Click event of the btnCompltTask control.
    protected void btnCompltTask_Click(object sender, ImageClickEventArgs e) {
        string strId = textIdH.Text;
        // A non-numeric id does nothing at all: the task is not completed and the dialog stays
        // open.
        if (LayUtil.IsNumeric(strId)) {
            Complete_Task(strId);
            dialogComComfirm.WindowState = DialogWindowState.Hidden;
            UpdateTaskList();
        }
    }

    protected void Complete_Task(string strActionId) {
        //get a close time according sus

        DataSet ds = RequestDA.GetActionById(strActionId);
        // An unknown action id returns before any update is made.
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0) {
            return;
        }
        DataRow dr = ds.Tables[0].Rows[0];

        string strRequest = dr["sys_request_id"].ToString();
        string strProblem = dr["sys_problem_id"].ToString();
        string strChange = dr["sys_change_id"].ToString();
        //detect the time according to sus
        string strCreateDate = dr["sys_actiondate"].ToString();
        // LoadSus fills listSus for the time calculation; only request and problem ids are passed,
        // and a change-linked or unlinked action passes two empty ids.
        if (strCreateDate != "") {
            if (strRequest != "") {
                LoadSus(strRequest, "", strCreateDate);
            }
            else if (strProblem != "") {
                LoadSus("", strProblem, strCreateDate);
            }
            else if (strChange != "") {
                LoadSus("", "", strCreateDate);
            }
            else {
                LoadSus("", "", strCreateDate);
            }
            // The duration is measured from the action date to now using listSus and cut to whole
            // hours by the int cast, e.g. 5.9 becomes 5.
            string strElapseHour = ((int)RequestDA.GetReqDuration(strCreateDate, DateTime.Now, listSus)).ToString();

            //the elpase hour in 24h tim format
             string strElapse24Hour = ((int)RequestDA.GetReqDuration24Min(strCreateDate, DateTime.Now)).ToString();

             RequestDA.UpdActionComplete(strActionId, DateTime.Now, strElapseHour, strElapse24Hour);
        }
        else {
            // An action with no date is completed with both elapsed values set to "0".
            RequestDA.UpdActionComplete(strActionId, DateTime.Now, "0", "0");
        }

        //update the depend action as well
        DataSet dsDepnd = RequestDA.GetActionDepnd(strActionId);
        // Each dependent of the completed action gets a new start date and, if its priority has
        // SLA hours, new due times.
        if (dsDepnd != null && dsDepnd.Tables.Count > 0) {

            //update days sla
            DateTime dtNow = DateTime.Now;
            // One timestamp serves all dependents, and its string form is what LoadSus and
            // GetDurationTime receive and what gets parsed back.
            string strDtNow = dtNow.ToString();
            foreach (DataRow drCurr in dsDepnd.Tables[0].Rows) {

                // Only predefined dependent actions are re-dated and notified; other dependents
                // are left as they are.
                string strTmpActionId = drCurr["sys_action_id"].ToString();

                //update dep action if predfined
                if (RequestDA.ActionPreFined(strTmpActionId)) {

                    string strPriority = "";

                    DataSet dsDep = RequestDA.GetActionById(strTmpActionId);
                    if (dsDep != null && dsDep.Tables.Count > 0 && dsDep.Tables[0].Rows.Count > 0) {
                        // The priority comes from the dependent action's own row; without one, no
                        // SLA lookup happens and all four hour values stay 0.
                        strPriority = dsDep.Tables[0].Rows[0]["sys_actionpriority"].ToString();
                    }


                    // The UPDATE is built piece by piece, each parameter added with the text that
                    // uses it; sys_actiondate is always set to the shared timestamp.
                    SqlCommand cmd = new SqlCommand();
                    cmd.CommandText = "";
                    cmd.CommandType = CommandType.Text;

                    string strSql = "UPDATE [action] SET sys_actiondate=@dtNow";
                    SqlParameter myParam = new SqlParameter();
                    myParam.ParameterName = "@dtNow";
                    myParam.Direction = ParameterDirection.Input;
                    myParam.Value = dtNow;
                    cmd.Parameters.Add(myParam);

                    DataSet dSet = null;
                    if (strPriority != "") {
                        dSet = LibPriorityDA.GetPriorityInfo(strPriority);
                    }

                    double dblResolve = 0;
                    double dblEscalate1 = 0;
                    double dblEscalate2 = 0;
                    double dblEscalate3 = 0;

                    if (dSet != null && dSet.Tables.Count > 0 && dSet.Tables[0].Rows.Count > 0) {
                        DataRow dr1 = dSet.Tables[0].Rows[0];
                        // A non-numeric or empty hours column counts as 0, which is treated as "no
                        // deadline" for that level.
                        if (LayUtil.IsNumeric(dr1["sys_resolvehours"].ToString())) {
                            dblResolve = double.Parse(dr1["sys_resolvehours"].ToString());
                        }
                        if (LayUtil.IsNumeric(dr1["sys_escalate1hours"].ToString())) {
                            dblEscalate1 = double.Parse(dr1["sys_escalate1hours"].ToString());
                        }
                        if (LayUtil.IsNumeric(dr1["sys_escalate2hours"].ToString())) {
                            dblEscalate2 = double.Parse(dr1["sys_escalate2hours"].ToString());
                        }
                        if (LayUtil.IsNumeric(dr1["sys_escalate3hours"].ToString())) {
                            dblEscalate3 = double.Parse(dr1["sys_escalate3hours"].ToString());
                        }
                    }

                    // If any of the four hour values is non-zero, all four due columns are
                    // recomputed; if all are 0, all four are cleared.
                    if (dblResolve != 0 || dblEscalate1 != 0 || dblEscalate2 != 0 || dblEscalate3 != 0) {

                        if (strDtNow != "") {

                            //when recreate the duedate, we need load the sus id again
                            strRequest = dr["sys_request_id"].ToString();
                            // The ids come from dr, the completed action's row, so listSus for the
                            // dependent follows the completed action's request or problem.
                            strProblem = dr["sys_problem_id"].ToString();
                            strChange = dr["sys_change_id"].ToString();

                            if (strRequest != "") {
                                LoadSus(strRequest, "", strDtNow);
                            }
                            else if (strProblem != "") {
                                LoadSus("", strProblem, strDtNow);
                            }
                            else if (strChange != "") {
                                LoadSus("", "", strDtNow);
                            }
                            else {
                                LoadSus("", "", strDtNow);
                            }

                            DateTime dtoffset = DateTime.Parse(strDtNow);

                            //set dtResolve
                            if (dblResolve != 0) {
                                // Hours become whole minutes, e.g. 1.5 gives 90 minutes and 0.01
                                // gives 0; GetDurationTime adds that span to the timestamp through
                                // listSus, and an empty result writes NULL.
                                TimeSpan tsReslv = new TimeSpan(0,(int)(dblResolve * 60),0);
                                string strDueResolve = RequestDA.GetDurationTime(strDtNow, tsReslv, listSus);
                                if (strDueResolve != "") {
                                    // The SQL fragment and its parameter are added together so the
                                    // command never names a parameter it lacks.
                                    strSql += ", [sys_resolve]=@sys_resolve";
                                    myParam = new SqlParameter();
                                    myParam.ParameterName = "@sys_resolve";
                                    myParam.Direction = ParameterDirection.Input;
                                    myParam.Value = DateTime.Parse(strDueResolve);
                                    cmd.Parameters.Add(myParam);

                                }
                                else {
                                    strSql += ", [sys_resolve]=NULL";
                                }
                            }
                            else {
                                strSql += ", [sys_resolve]=NULL";
                            }

                            //set dtEscalate1
                            if (dblEscalate1 != 0) {
                                // The three escalation levels follow the same pattern as resolve:
                                // non-zero hours give a computed time or NULL, and zero hours give
                                // NULL.
                                TimeSpan tsEscl1 = new TimeSpan(0, (int)(dblEscalate1 * 60), 0);
                                string strDueEscl1 = RequestDA.GetDurationTime(strDtNow, tsEscl1, listSus);
                                if (strDueEscl1 != "") {
                                    strSql += ", [sys_escalate1]=@sys_escalate1";
                                    myParam = new SqlParameter();
                                    myParam.ParameterName = "@sys_escalate1";
                                    myParam.Direction = ParameterDirection.Input;
                                    myParam.Value = DateTime.Parse(strDueEscl1);
                                    cmd.Parameters.Add(myParam);
                                }
                                else {
                                    strSql += ", [sys_escalate1]=NULL";
                                }
                            }
                            else {
                                strSql += ", [sys_escalate1]=NULL";
                            }

                            //set dtEscalate2
                            if (dblEscalate2 != 0) {
                                TimeSpan tsEscl2 = new TimeSpan(0, (int)(dblEscalate2 * 60), 0);
                                string strDueEscl2 = RequestDA.GetDurationTime(strDtNow, tsEscl2, listSus);
                                if (strDueEscl2 != "") {
                                    strSql += ", [sys_escalate2]=@sys_escalate2";
                                    myParam = new SqlParameter();
                                    myParam.ParameterName = "@sys_escalate2";
                                    myParam.Direction = ParameterDirection.Input;
                                    myParam.Value = DateTime.Parse(strDueEscl2);
                                    cmd.Parameters.Add(myParam);
                                }
                                else {
                                    strSql += ", [sys_escalate2]=NULL";
                                }
                            }
                            else {
                                strSql += ", [sys_escalate2]=NULL";
                            }

                            //set dtEscalate3
                            if (dblEscalate3 != 0) {
                                TimeSpan tsEscl3 = new TimeSpan(0, (int)(dblEscalate3 * 60), 0);
                                string strDueEscl3 = RequestDA.GetDurationTime(strDtNow, tsEscl3, listSus);
                                if (strDueEscl3 != "") {
                                    strSql += ", [sys_escalate3]=@sys_escalate3";
                                    myParam = new SqlParameter();
                                    myParam.ParameterName = "@sys_escalate3";
                                    myParam.Direction = ParameterDirection.Input;
                                    myParam.Value = DateTime.Parse(strDueEscl3);
                                    cmd.Parameters.Add(myParam);
                                }
                                else {
                                    strSql += ", [sys_escalate3]=NULL";
                                }
                            }
                            else {
                                strSql += ", [sys_escalate3]=NULL";
                            }

                        }
                    }
                    else {
                        // A dependent without SLA hours has all due times cleared rather than kept
                        // from before.
                        strSql += ", [sys_resolve]=NULL";
                        strSql += ", [sys_escalate1]=NULL";
                        strSql += ", [sys_escalate2]=NULL";
                        strSql += ", [sys_escalate3]=NULL";
                    }

                    // The WHERE clause is always appended last, after every SET fragment, and
                    // targets the dependent action, not the completed one.
                    strSql += " WHERE [sys_action_id]=@sys_action_id";
                    myParam = new SqlParameter();
                    myParam.ParameterName = "@sys_action_id";
                    myParam.Direction = ParameterDirection.Input;
                    myParam.Value = strTmpActionId;
                    cmd.Parameters.Add(myParam);

                    // CommandText is set only now, when the statement text is complete.
                    cmd.CommandText = strSql;

                    LayUtilDA.RunSqlCmd(cmd);

                    //send the notification email to the dependent actions with the new action
                    DataSet dsMember = RequestDA.GetReqActionInfo(strTmpActionId);
                    // The assignee of the dependent action is mailed only when the user has a
                    // non-empty email address.
                    if (dsMember != null && dsMember.Tables.Count > 0 && dsMember.Tables[0].Rows.Count > 0) {
                        DataRow drTmp = dsMember.Tables[0].Rows[0];
                        string strUserName = drTmp["sys_username"].ToString();
                        DataSet dsMailTo = UserDA.GetEUserInfo(strUserName);
                        if (dsMailTo != null && dsMailTo.Tables.Count > 0 && dsMailTo.Tables[0].Rows.Count > 0) {
                            string strMailTo = dsMailTo.Tables[0].Rows[0]["sys_email"].ToString();
                            if (strMailTo != "") {
                                // The branches are tried in order: request id, then problem id,
                                // then change id, each one needing its numeric id and its own
                                // setting to be "true".
                                if (LayUtil.IsNumeric(drTmp["sys_request_id"].ToString())
                                    && Application["appemailuserassignaction"].ToString() == "true") {

                                    LayUtil.SendOutEmail(Application, "action_assign_notify",
                                        strMailTo,
                                        strUserName, "", "request",
                                        drTmp["sys_request_id"].ToString(),
                                        drTmp["sys_requestclass_id"].ToString(),
                                        RequestDA.GetReqActionMailCmd(strTmpActionId));
                                }
                                else if (LayUtil.IsNumeric(drTmp["sys_problem_id"].ToString())
                                    && Application["appemailproblemuserassignaction"].ToString() == "true") {

                                    LayUtil.SendOutEmail(Application, "actionproblem_assign_notify",
                                        strMailTo,
                                        strUserName, "", "problem",
                                        drTmp["sys_problem_id"].ToString(),
                                        "",
                                        ProblemDA.GetProblemActionMailCmd(strTmpActionId));
                                }
                                else if (LayUtil.IsNumeric(drTmp["sys_change_id"].ToString())
                                    && Application["appemailchangeuserassignaction"].ToString() == "true") {

                                    LayUtil.SendOutEmail(Application, "actionchange_assign_notify",
                                        strMailTo,
                                        strUserName, "", "change",
                                        drTmp["sys_change_id"].ToString(),
                                        "",
                                        ChangeDA.GetChgActionMailCmd(strTmpActionId));
                                }
                                else if (Application["appemailuserassignaction"].ToString() == "true") {

                                    // Fallback: for example, a problem-linked action whose problem
                                    // setting is off, while the request setting is on, still gets
                                    // the request template, with empty ids.
                                    LayUtil.SendOutEmail(Application, "action_assign_notify",
                                        strMailTo,
                                        strUserName, "", "request",
                                        "", "",
                                        RequestDA.GetReqActionMailCmd(strTmpActionId));
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tests one business-rule selection row against the value currently entered on the form for
    /// its field.
    /// </summary>
    private bool MatchSel(DataRow dr)
    {
        String strSelField = dr["sys_brsel_field"].ToString();
        String strSelOp = dr["sys_brsel_op"].ToString();
        String strBRVal = dr["sys_brsel_value"].ToString().ToLower();
        String strFieldUserVal = "";
        // Company and client fields, and fields without a control node, keep an empty input, so
        // "is" against an empty rule value matches them.
        if (strSelField != "sys_company_id" && strSelField != "sys_eclient_id" && htCtrlNode[strSelField] != null) {
            // Urgency, impact and service inputs hold an id, which is swapped for the item's text
            // so rules compare names; when the lookup finds nothing, the id itself is compared.
            strFieldUserVal = GetUserInput((XmlElement)htCtrlNode[strSelField]);

            //SPECIFIC process for predefined node
            if (strSelField == "sys_urgency") {
                //for inputcombo specific format
                DataSet dsTmp = LibUrgencyDA.GetItemInfoById(strFieldUserVal);
                if (dsTmp != null && dsTmp.Tables.Count > 0 && dsTmp.Tables[0].Rows.Count > 0) {
                    strFieldUserVal = dsTmp.Tables[0].Rows[0]["sys_urgency"].ToString();
                }
            }
            else if (strSelField == "sys_impact") {
                //for inputcombo specific format
                DataSet dsTmp = LibImpactDA.GetItemInfoById(strFieldUserVal);
                if (dsTmp != null && dsTmp.Tables.Count > 0 && dsTmp.Tables[0].Rows.Count > 0) {
                    strFieldUserVal = dsTmp.Tables[0].Rows[0]["sys_impact"].ToString();
                }
            }
            else if (strSelField == "sys_itservice") {
                //for inputcombo specific format
                DataSet dsTmp = LibITServiceDA.GetItemInfoById(strFieldUserVal);
                if (dsTmp != null && dsTmp.Tables.Count > 0 && dsTmp.Tables[0].Rows.Count > 0) {
                    strFieldUserVal = dsTmp.Tables[0].Rows[0]["sys_itservice"].ToString();
                }
            }
            //END for SPECIFIC process for predefined node
        }

        // Both sides are lower-cased, so every operator compares without regard to case.
        strFieldUserVal = strFieldUserVal.ToLower();

        bool bMatched = false;
        // An unrecognised operator leaves bMatched false. With an empty rule value, "contains",
        // "begins with" and "ends with" match any input.
        switch (strSelOp) {
            case "is":
                bMatched = (strFieldUserVal == strBRVal);
                break;
            case "is not":
                bMatched = (strFieldUserVal != strBRVal);
                break;
            case "contains":
                bMatched = (strFieldUserVal.IndexOf(strBRVal) != -1);
                break;
            case "does not contain":
                bMatched = (strFieldUserVal.IndexOf(strBRVal) == -1);
                break;
            case "begins with":
                bMatched = strFieldUserVal.StartsWith(strBRVal);
                break;
            case "ends with":
                bMatched = strFieldUserVal.EndsWith(strBRVal);
                break;
        }

        return bMatched;
    }

    public void CheckBusinessRule()
    {
        // htBRVal is replaced on each call, so values from an earlier check never carry over.
        htBRVal = new Hashtable();
        DataSet dsBRList = BusinessRuleDA.GetEnableProblemBRList();
        if (dsBRList != null && dsBRList.Tables.Count > 0 &&
            dsBRList.Tables[0].Rows.Count > 0) {

            foreach (DataRow drBR in dsBRList.Tables[0].Rows) {
                String strBRId = drBR["sys_businessrule_id"].ToString();
                //check the selections
                String strSelLogic = drBR["sys_businessrule_logic"].ToString();

                bool bAND = false;
                // Only the exact text "AND" requires all selections; any other logic value means
                // any one selection is enough.
                if (strSelLogic == "AND") {
                    bAND = true;
                }

                DataSet dsSel = BusinessRuleDA.GetBRSelList(strBRId);
                // A rule with no selection rows is skipped entirely, so it never applies.
                if (dsSel != null && dsSel.Tables.Count > 0 && dsSel.Tables[0].Rows.Count > 0) {
                    //watch one before false. if no, all should be true, otherwise we only 
                    //need one.
                    bool bMatch = false;
                    // AND starts true and stops at the first failing selection; OR starts false
                    // and stops at the first match. For example, with three AND selections where
                    // the second fails, the third is never tested.
                    if (bAND) {
                        bMatch = true;
                    }

                    foreach (DataRow drSel in dsSel.Tables[0].Rows) {
                        if (bAND) {
                            bMatch = bMatch && MatchSel(drSel);
                            if (!bMatch) {
                                break;
                            }
                        }
                        else {
                            bMatch = bMatch || MatchSel(drSel);
                            if (bMatch) {
                                break;
                            }
                        }

                    } //foreach

                    if (bMatch) {
                        //Got it. Implement it now. WOW
                        DataSet dsAct = BusinessRuleDA.GetBRActionList(strBRId);
                        if (dsAct != null && dsAct.Tables.Count > 0 &&
                            dsAct.Tables[0].Rows.Count > 0) {

                            // bRule and the ViewState flag are set only when a matched rule also
                            // has action rows.
                            bRule = true;
                            ViewState["bRule"] = "true";

                            foreach (DataRow drAct in dsAct.Tables[0].Rows) {
                                String strField = drAct["sys_braction_field"].ToString();
                                String strNewVal = drAct["sys_braction_value"].ToString();

                                // The first accepted value for a field wins, because rules and
                                // actions are taken in list order; later values for the same field
                                // are ignored.
                                if (htBRVal[strField] == null) {

                                    //action check--User
                                    if (strField == "sys_assignedto") {
                                        if (!UserDA.CheckExistUser(strNewVal)) {
                                            // A failed check skips just this action without
                                            // recording the field, so a later action or rule can
                                            // still set it.
                                            continue;
                                        }
                                    }
                                    //action check--Group
                                    else if (strField == "sys_assignedtoanalgroup") {
                                        if (!UserDA.CheckExistAnaGrp(strNewVal)) {
                                            continue;
                                        }
                                    }
                                    //sys_change_type
                                    else if (strField == "sys_change_requesttype") {
                                        if (!LibChgReqTypeDA.CheckExist(strNewVal)) {
                                            continue;
                                        }
                                    }
                                    //sys_change_status
                                    else if (strField == "sys_change_status") {
                                        if (!LibChgStatusDA.CheckExist(strNewVal)) {
                                            continue;
                                        }
                                    }
                                    //urgency
                                    else if (strField == "sys_urgency") {
                                        if (!LibUrgencyDA.CheckExistId(strNewVal)) {
                                            continue;
                                        }
                                    }
                                    //service
                                    else if (strField == "sys_itservice") {
                                        if (!LibITServiceDA.CheckExistId(strNewVal)) {
                                            continue;
                                        }
                                    }
                                    //impact
                                    else if (strField == "sys_impact") {
                                        if (!LibImpactDA.CheckExistId(strNewVal)) {
                                            continue;
                                        }
                                    }
                                    //general check for cust fields
                                    else if (strField.Length >= 4 && strField.Substring(0, 4) != "sys_") {
                                        //1. column name must exist 
                                        if (htCols[strField] == null) {
                                            // Custom fields, whose names do not start with "sys_",
                                            // must be known columns; Integer and Decimal columns
                                            // also need a numeric value. Names shorter than 4
                                            // characters and unlisted "sys_" fields are accepted
                                            // without checks.
                                            continue;
                                        }
                                        //2. default the value
                                        string strColType = htCols[strField].ToString();
                                        if ((strColType == "Integer" || strColType == "Decimal") && !LayUtil.IsNumeric(strNewVal)) {
                                            continue;
                                        }
                                    }

                                    //save next action here
                                    htBRVal[strField] = strNewVal;
                                } // end if
                            } // end foreach
                            // The same Hashtable instance is stored again after each matching
                            // rule, so ViewState ends up holding the complete set.
                            this.ViewState["htBRVal"] = htBRVal;
                        } // action
                    } // bmatch
                } // selection
            } // foreach
        }
    }

    public bool IgnoreBRVal(XmlElement node) {
        string strId = "";
        // The new-or-update choice rests on ViewState["sys_request_id"]; when it is absent or
        // empty, the record is treated as new.
        if (this.ViewState["sys_request_id"] != null) {
            strId = this.ViewState["sys_request_id"].ToString();
        }

        string strIgnore = "false";
        if (strId == "") {
            strIgnore = node.GetAttribute("IgnoreBRNew");
        }
        else {
            strIgnore = node.GetAttribute("IgnoreBRUpd");
        }

        // Only an attribute of exactly "true" ignores the rule value; a missing attribute reads as
        // an empty string and does not.
        if (strIgnore == "true") {
            return true;
        }

        return false;

    }
}
