/*
 * Fills and maintains the lists of items tied to one problem on the problem detail page: tasks,
 * attachments, callbacks, costs, comments, linked requests and changes, and field history. Each
 * Update…List method clears its grid and loads a DataSet for the id in
 * ViewState["sys_problem_id"]. When the applocaltime setting is "true" it shifts the date column
 * by the session's minute offset, then binds and, for most lists, writes the row count into the
 * tab caption. Add buttons save the problem first, then redirect or leave the target URL in
 * ViewState for a popup. Deletion reads the item kind and id from hidden text boxes, checks
 * ownership for callbacks, costs, comments and tasks, deletes, and reloads that list.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI;
using System.Data;
using System.Collections;
using Infragistics.Web.UI.GridControls;
using System.Xml;
using System.Web.UI.HtmlControls;
using System.Security.Cryptography;
using Infragistics.Web.UI.LayoutControls;

public partial class ProblemInfo : System.Web.UI.Page
{
    /// <summary>
    /// Hooks every list grid's InitializeRow to the same font handler; this must run before the
    /// grids bind so the first rows raise it.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        dgTask.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        dgAttach.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        dgCost.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        dgReq.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        dgChange.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        dgHistory.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        dgCallback.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }
    /// <summary>
    /// Runs once per bound row of any of the seven grids and reapplies the application font to all
    /// seven each time, so whichever grid binds first still styles the rest.
    /// </summary>
    private void dg_InitializeRow(System.Object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(dgTask,Application);
        LayUtil.SetFont(dgAttach,Application);
        LayUtil.SetFont(dgCost,Application);  
        LayUtil.SetFont(dgReq,Application);  
        LayUtil.SetFont(dgChange,Application);  
        LayUtil.SetFont(dgHistory,Application);  
        LayUtil.SetFont(dgCallback,Application);  
    }

    /// <summary>
    /// Every add/attach button follows the same order: the problem is saved first and nothing else
    /// happens if SaveProblemData returns false.
    /// </summary>
    private void btnAttach_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            // The target URL is stored in ViewState, not a local, so it outlives this request when
            // PromptPopup takes over instead of redirecting now.
            ViewState["PostConfirmURL"] = "ProblemAttach.aspx?from=problem&field=" + htTabName["attach"] + "&sys_problem_id=" + ViewState["sys_problem_id"];
            // Return address that the attachment page can use to come back to this problem on the
            // attachment tab.
            Session["ButtonBack"] = "ProblemInfo.aspx?from=problem&field=" + htTabName["attach"] + "&sys_problem_id=" + ViewState["sys_problem_id"];
            // A false result means no prompt is shown, so the stored URL is followed at once.
            if (!PromptPopup())
            {
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
            }
        }
    }
    private void btnAddCallback_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            // The field parameter carries the tab name from htTabName so the target page can send
            // the user back to the callback tab.
            ViewState["PostConfirmURL"] = "ProblemCallbackInfo.aspx?from=problem&field=" + htTabName["callback"] + "&sys_problem_id=" + ViewState["sys_problem_id"];
            if (!PromptPopup())
            {
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
            }
        }
    }
    private void btnAddCommnt_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            ViewState["PostConfirmURL"] = "ProblemCommtInfo.aspx?from=problem&field=" + htTabName["comment"] + "&sys_problem_id=" + ViewState["sys_problem_id"];
            if (!PromptPopup())
            {
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
            }
        }
    }
    private void btnAddCost_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            // back=Problem tells the cost page which kind of record it was opened from.
            ViewState["PostConfirmURL"] = "CostTransn.aspx?back=Problem&from=problem&field=" + htTabName["cost"] + "&sys_problem_id=" + ViewState["sys_problem_id"];
            if (!PromptPopup())
            {
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
            }
        }
    }
    private void btnLink_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveProblemData())
        {
            ViewState["PostConfirmURL"] = "ProblemLink.aspx?back=problem&from=problem&field=" + htTabName["link"] + "&sys_problem_id=" + ViewState["sys_problem_id"];
            // Unlike the attachment return URL, this one carries no from parameter.
            Session["ButtonBack"] = "ProblemInfo.aspx?field=" + htTabName["link"] + "&sys_problem_id=" + ViewState["sys_problem_id"];
            if (!PromptPopup())
            {
                Response.Redirect(ViewState["PostConfirmURL"].ToString());
            }
        }
    }
    /// <summary>
    /// Builds the download link for an attachment row; the file name is URL-encoded because it goes
    /// into a query string.
    /// </summary>
    public string GetAttachUrl(Object obj)
    {
        return "~/GetAttachment.aspx?fn=" + Server.UrlEncode(obj.ToString()) + "&sys_problem_id=" + ViewState["sys_problem_id"].ToString();
    }

    /// <summary>
    /// Applies a tab size posted back in ele_tabsize as "width,height", e.g. "800,600" gives width
    /// "800" and height "600". The text must contain a comma.
    /// </summary>
    private void CheckTabSize()
    {
        if (ele_tabsize.Text != "")
        {
            string strSize = ele_tabsize.Text;
            string strWidth;
            string strHeight;
            // Every "tab" element directly under the form XML root gets the same size.
            foreach (XmlElement e in xmlForm.DocumentElement.ChildNodes)
            {
                if (e.Name == "tab" & strSize != "")
                {
                    strWidth = strSize.Substring(0, strSize.IndexOf(","));
                    strHeight = strSize.Substring(strSize.IndexOf(",") + 1);
                    e.SetAttribute("width", strWidth);
                    e.SetAttribute("height", strHeight);
                }
            }
            // The box is cleared before saving so the same size is not applied again on the next
            // postback.
            ele_tabsize.Text = "";
            SaveXML();
        }
    }
    #region Task
    /// <summary>
    /// Reloads the task grid and its tab caption for the current problem.
    /// </summary>
    private void UpdateTaskList()
    {
        dgTask.ClearDataSource();
        DataSet ds = ProblemDA.GetProblemTask(ViewState["sys_problem_id"].ToString());
        if (SysDA.GetSettingValue("applocaltime", Application) == "true" && ds != null && ds.Tables.Count > 0)
        {
            int utcTimeOffsetSetting;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // The offset is reset for each row and read from Session["UtcTimeset"] in minutes:
                // "+60" gives 60 and moves 09:00 to 10:00, "-300" moves it back five hours, and
                // "+0" or a missing value leaves it unchanged.
                utcTimeOffsetSetting = 0;
                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null) { utcTimeOffsetSetting = Convert.ToInt32(Session["UtcTimeset"]); }
                dr["sys_actiondate"] = Convert.ToDateTime(dr["sys_actiondate"]).AddMinutes(utcTimeOffsetSetting);
            }
        }
        dgTask.DataSource = ds;
        dgTask.DataBind();

        ContentTabItem tabTask = (ContentTabItem)htTabs["task"];
        // Caption is the base text plus the row count, e.g. base "Tasks" with three rows gives
        // "Tasks (3)".
        tabTask.Text = htTabText["task"] + " (" + ((DataSet)dgTask.DataSource).Tables[0].Rows.Count + ")";
    }
    #endregion

    #region Attachment
    /// <summary>
    /// Reloads the attachment grid and caption for the current problem.
    /// </summary>
    private void UpdateAttachList()
    {
        dgAttach.ClearDataSource();
        string problemId = ViewState["sys_problem_id"].ToString();
        DataSet ds = ProblemDA.GetProblemAttachment(problemId);
        if (SysDA.GetSettingValue("applocaltime", Application) == "true" && ds != null && ds.Tables.Count > 0)
        {
            int utcTimeOffsetSetting;
            foreach (DataRow r in ds.Tables[0].Rows)
            {
                utcTimeOffsetSetting = 0;
                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null) { utcTimeOffsetSetting = Convert.ToInt32(Session["UtcTimeset"]); }
                DateTime dtLocalAttachDate = Convert.ToDateTime(r["AttachDate"]);
                DateTime dtLocalAttachDate2;     //local last modified date
                dtLocalAttachDate2 = dtLocalAttachDate.AddMinutes(utcTimeOffsetSetting);
                // Unlike the other lists, the shifted date is written back as text formatted with
                // the format string in Session["strculture"], not as a DateTime.
                r["AttachDate"] = dtLocalAttachDate2.ToString(Session["strculture"].ToString());
            }
        }
        dgAttach.DataSource = ds;
        dgAttach.DataBind();

        ContentTabItem tabAttach = (ContentTabItem)htTabs["attach"];
        tabAttach.Text = htTabText["attach"] + " (" + ((DataSet)dgAttach.DataSource).Tables[0].Rows.Count + ")";
    }
    #endregion

    #region Callbacks
    /// <summary>
    /// Reloads the callback grid and caption; same load, shift, bind and count steps as the task
    /// list.
    /// </summary>
    private void UpdateCallbackList()
    {
        dgCallback.ClearDataSource();
        string problemId = ViewState["sys_problem_id"].ToString();
        DataSet ds = ProblemDA.GetProblemCallback(problemId);
        if (SysDA.GetSettingValue("applocaltime", Application) == "true" && ds != null && ds.Tables.Count > 0)
        {
            int utcTimeOffsetSetting;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                utcTimeOffsetSetting = 0;
                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null) { utcTimeOffsetSetting = Convert.ToInt32(Session["UtcTimeset"]); }
                dr["sys_callback_datetime"] = Convert.ToDateTime(dr["sys_callback_datetime"]).AddMinutes(utcTimeOffsetSetting);
            }
        }
        dgCallback.DataSource = ds;
        dgCallback.DataBind();

        ContentTabItem tabCallback = (ContentTabItem)htTabs["callback"];
        tabCallback.Text = htTabText["callback"] + " (" + ((DataSet)dgCallback.DataSource).Tables[0].Rows.Count + ")";
    }
    #endregion

    #region History
    /// <summary>
    /// Gives the changed-from and changed-to columns GridCell item templates; both columns must
    /// already be template fields or the cast fails.
    /// </summary>
    private void SetColTooltip(WebDataGrid dgHis)
    {
        AddColumn("sys_changedfrom", dgHis);
        AddColumn("sys_changedto", dgHis);
    }

    private void AddColumn(string strField, WebDataGrid dg)
    {
        TemplateDataField td = (TemplateDataField)dg.Columns[strField];
        td.ItemTemplate = new GridCell(strField, this);
    }
    /// <summary>
    /// Reloads the history grid for one field name, as chosen in the field drop-down; this list
    /// updates no tab caption.
    /// </summary>
    private void UpdateHistoryList(string strField)
    {
        // Templates are set before binding so the bound cells use them.
        SetColTooltip(dgHistory);
        dgHistory.ClearDataSource();
        DataSet curDs = ProblemDA.GetProblemHistory(ViewState["sys_problem_id"].ToString(), strField);
        if (SysDA.GetSettingValue("applocaltime", Application) == "true" && curDs != null && curDs.Tables.Count > 0)
        {
            int iTimestamp;
            foreach (DataRow dr in curDs.Tables[0].Rows)
            {
                iTimestamp = 0;
                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null) { iTimestamp = Convert.ToInt32(Session["UtcTimeset"]); }
                // History rows are shifted the same way as the other lists, on sys_timestamp.
                dr["sys_timestamp"] = Convert.ToDateTime(dr["sys_timestamp"]).AddMinutes(iTimestamp);
            }
        }
        dgHistory.DataSource = curDs;
        dgHistory.DataBind();
    }
    #endregion

    #region Link
    /// <summary>
    /// Refreshes both link grids; neither updates a tab caption.
    /// </summary>
    private void UpdateLinkList()
    {
        UpdateLinkReqList();
        UpdateLinkChgList();
    }
    /// <summary>
    /// Linked requests for this problem, shifted on sys_requestdate.
    /// </summary>
    private void UpdateLinkReqList()
    {
        dgReq.ClearDataSource();
        string problemId = ViewState["sys_problem_id"].ToString();
        DataSet ds = ProblemDA.GetLinkedRequest(problemId);
        if (SysDA.GetSettingValue("applocaltime", Application) == "true" && ds != null && ds.Tables.Count > 0)
        {
            int utcTimeOffsetSetting;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                utcTimeOffsetSetting = 0;
                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null) { utcTimeOffsetSetting = Convert.ToInt32(Session["UtcTimeset"]); }
                dr["sys_requestdate"] = Convert.ToDateTime(dr["sys_requestdate"]).AddMinutes(utcTimeOffsetSetting);
            }
        }
        dgReq.DataSource = ds;
        dgReq.DataBind();
    }
    /// <summary>
    /// Linked changes for this problem, shifted on sys_changedate.
    /// </summary>
    private void UpdateLinkChgList()
    {
        dgChange.ClearDataSource();
        string problemId = ViewState["sys_problem_id"].ToString();
        DataSet ds = ProblemDA.GetLinkedChange(problemId);
        if (SysDA.GetSettingValue("applocaltime", Application) == "true" && ds != null && ds.Tables.Count > 0)
        {
            int utcTimeOffsetSetting;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                utcTimeOffsetSetting = 0;
                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null) { utcTimeOffsetSetting = Convert.ToInt32(Session["UtcTimeset"]); }
                dr["sys_changedate"] = Convert.ToDateTime(dr["sys_changedate"]).AddMinutes(utcTimeOffsetSetting);
            }
        }
        dgChange.DataSource = ds;
        dgChange.DataBind();
    }
    #endregion

    #region Comments
    /// <summary>
    /// Filled only by UpdateCommntList; the comment delete check reads it, so that method must have
    /// run earlier in the same request.
    /// </summary>
    private DataSet dsCommnt; // the comments listed on this load
    /// <summary>
    /// Works out whether the problem is open and what the user may do, loads the comments the user
    /// may see, then rebuilds the comment control and caption.
    /// </summary>
    private void UpdateCommntList()
        {
            // Set of status ids that count as open, built as keys so the problem's status can be
            // looked up directly.
            Hashtable htOpen = new Hashtable();
            DataSet ds = ProblemDA.GetOpenStatus();
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    htOpen.Add(dr["sys_problem_status_id"].ToString(), "true");
                }
            }

            DataSet dsProblem = ProblemDA.GetProblemById(ViewState["sys_problem_id"].ToString());
            if (dsProblem != null && dsProblem.Tables.Count > 0 && dsProblem.Tables[0].Rows.Count > 0)
            {
                // Only an open status clears bClosed; nothing here sets it to true, so otherwise
                // it keeps the value it already had.
                if (htOpen[dsProblem.Tables[0].Rows[0]["sys_problem_status"].ToString()] != null) { bClosed = false; }
            }

            // Defaults to "1", so a user with no info row gets the group-restricted comment query.
            string commentgrouppriv = "1";
            DataSet dsUserInfo = UserDA.GetUserInfo(Session["User"].ToString());
            if (dsUserInfo != null && dsUserInfo.Tables.Count > 0 && dsUserInfo.Tables[0].Rows.Count > 0)
            {
                commentgrouppriv = dsUserInfo.Tables[0].Rows[0]["sys_comment_grouppriv"].ToString();
                // Like bClosed, this flag is only ever switched on here.
                if (dsUserInfo.Tables[0].Rows[0]["sys_comment_delete"].ToString() == "1") { bDelComment = true; }
            }
            DataSet ds2 = null;
            // "1" selects comments filtered by the user's group resources; any other value selects
            // the user-filtered query.
            if (commentgrouppriv == "1")
            {
                ds2 = ProblemDA.GetCommentByProblemIdWithGrpRes(ViewState["sys_problem_id"].ToString(), Session["User"].ToString());
            }
            else
            {
                ds2 = ProblemDA.GetCommentByProblemIdUser(ViewState["sys_problem_id"].ToString(), Session["User"].ToString());
            }
            // The list is kept before the time shift; both names refer to the same DataSet, so the
            // shift shows through dsCommnt too.
            dsCommnt = ds2;
            if (SysDA.GetSettingValue("applocaltime", Application) == "true" && ds2 != null && ds2.Tables.Count > 0)
            {
                int utcTimeOffsetSetting;
                foreach (DataRow dr in ds2.Tables[0].Rows)
                {
                    utcTimeOffsetSetting = 0;
                    if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null) { utcTimeOffsetSetting = Convert.ToInt32(Session["UtcTimeset"]); }
                    dr["sys_commentdate"] = Convert.ToDateTime(dr["sys_commentdate"]).AddMinutes(utcTimeOffsetSetting);
                }
            }
            // The control is removed and loaded again on every call so it reflects the freshly
            // loaded comments and flags.
            hdgCommCell.Controls.Clear();
            Control tmpControl = LayUtil.LoadControl(this.Page, "ProblemHdgCommt.ascx", ViewState["sys_problem_id"].ToString(),htTabName,ds2,bClosed,bDelComment);
            hdgCommCell.Controls.Add(tmpControl);

            ContentTabItem tabCommnt = (ContentTabItem)htTabs["comment"];
            // Counts from ds2 directly, since comments are shown in the loaded control rather than
            // in a grid with a DataSource.
            tabCommnt.Text = htTabText["comment"] + " (" + ds2.Tables[0].Rows.Count + ")";
        }
    #endregion

    #region Link Request
    /// <summary>
    /// Link to a linked request that carries this problem id so the request page can return to the
    /// link tab.
    /// </summary>
    public string GetReqUrl(object obj)
    {
        return "ReqInfo.aspx?field=" + htTabName["link"] + "&from=problem&sys_problem_id=" + ViewState["sys_problem_id"].ToString() + "&sys_request_id=" + obj.ToString();
    }
    #endregion

    #region Link Problem
    /// <summary>
    /// Link to another problem, opened from a request context; it reads
    /// ViewState["sys_request_id"], not the problem id, for the return path.
    /// </summary>
    public string GetProblemUrl(object obj)
    {
        return "ProblemInfo.aspx?field=" + htTabName["link"] + "&from=req&sys_request_id=" + ViewState["sys_request_id"].ToString() + "&sys_problem_id=" + obj.ToString();
    }
    #endregion

    #region Link Change
    /// <summary>
    /// Link to a linked change, with this problem id for the return path.
    /// </summary>
    public string GetChangeUrl(object obj)
    {
        return "ChangeInfo.aspx?field=" + htTabName["link"] + "&from=problem&sys_problem_id=" + ViewState["sys_problem_id"].ToString() + "&sys_change_id=" + obj.ToString();
    }
    #endregion

    #region Cost
    /// <summary>
    /// Shows the cost total label, then reloads the cost grid and caption.
    /// </summary>
    private void UpdateCostList()
    {
        dgCost.ClearDataSource();
        DataSet dsTol = CostDA.GetProblemTotalCost(ViewState["sys_problem_id"].ToString());
        if (dsTol != null && dsTol.Tables.Count > 0 && dsTol.Tables[0].Rows.Count > 0)
        {
            // Total row found: its CostTotal is formatted with the appcostcurrency setting.
            lbCost.Text = "Total: " + CostDA.FormatCost(dsTol.Tables[0].Rows[0]["CostTotal"], SysDA.GetSettingValue("appcostcurrency", Application));
        }
        else
        {
            // No total row: falls back to the currency setting followed by "0.00", e.g. a setting
            // of "€" gives "Total: €0.00".
            lbCost.Text = "Total: " + SysDA.GetSettingValue("appcostcurrency", Application) + "0.00"; ;
        }
        DataSet ds = CostDA.GetProblemCost(ViewState["sys_problem_id"].ToString());

        if (SysDA.GetSettingValue("applocaltime", Application) == "true" && ds != null && ds.Tables.Count > 0)
        {
            int utcTimeOffsetSetting;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                utcTimeOffsetSetting = 0;

                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null) { utcTimeOffsetSetting = Convert.ToInt32(Session["UtcTimeset"]); }

                dr["sys_cost_date"] = Convert.ToDateTime(dr["sys_cost_date"]).AddMinutes(utcTimeOffsetSetting);
            }
        }

        dgCost.DataSource = ds;
        dgCost.DataBind();

        ContentTabItem tabCost = (ContentTabItem)htTabs["cost"];
        tabCost.Text = htTabText["cost"] + " (" + ((DataSet)dgCost.DataSource).Tables[0].Rows.Count + ")";
    }
    #endregion

    #region Delete
    /// <summary>
    /// Confirmation handler for all list deletes: textItemH names the list and textIdH holds the
    /// row id, both filled on the client before postback.
    /// </summary>
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        if (textItemH.Text == "attach")
        {
            string sysAttach = textIdH.Text;
            // Attachments are deleted by problem id and attachment value together, with no
            // separate lookup first.
            ProblemDA.DelProblemFile(ViewState["sys_problem_id"].ToString(), sysAttach);
            // Each branch hides the confirm dialog and reloads only its own list, whether or not
            // anything was deleted.
            dialogDelConfirm.WindowState = DialogWindowState.Hidden;
            UpdateAttachList();
        }
        else if (textItemH.Text == "callback")
        {
            string strSysCallbackID = textIdH.Text;
            // Only a callback, cost or task that this problem has.
            if (LayUtil.ListsValue(ProblemDA.GetProblemCallback(ViewState["sys_problem_id"].ToString()), "sys_callback_id", strSysCallbackID))
                ProblemDA.DeleteProblemCallback(strSysCallbackID);
            dialogDelConfirm.WindowState = DialogWindowState.Hidden;
            UpdateCallbackList();
        }
        else if (textItemH.Text == "cost")
        {
            string sysCost = textIdH.Text;
            // The id must be one of this problem's costs; its transactions are deleted before the
            // cost itself.
            if (LayUtil.ListsValue(CostDA.GetProblemCost(ViewState["sys_problem_id"].ToString()), "sys_cost_id", sysCost))
            {
                CostDA.DelCostTransactions(sysCost);
                CostDA.DelCost(sysCost);
            }
            dialogDelConfirm.WindowState = DialogWindowState.Hidden;
            UpdateCostList();
        }
        else if (textItemH.Text == "comment")
        {
            string strSysCommentID = textIdH.Text;
            // Only where the list offers deletion, and only a comment that it lists for this problem.
            if (GetCommntDelete() && LayUtil.ListsValue(dsCommnt, "sys_comment_id", strSysCommentID))
                RequestDA.DelComment(strSysCommentID);
            dialogDelConfirm.WindowState = DialogWindowState.Hidden;
            UpdateCommntList();
        }
        else if (textItemH.Text == "task")
        {
            string strSysTaskID = textIdH.Text;
            // The task id must appear among this problem's tasks before RequestDA deletes it.
            if (LayUtil.ListsValue(ProblemDA.GetProblemTask(ViewState["sys_problem_id"].ToString()), "sys_action_id", strSysTaskID))
                RequestDA.DelTask(strSysTaskID);
            dialogDelConfirm.WindowState = DialogWindowState.Hidden;
            UpdateTaskList();
        }
    }
    #endregion
    #region History Field
    /// <summary>
    /// Reloads history for the field picked in the drop-down and keeps the history tab selected
    /// after the postback.
    /// </summary>
    protected void ddField_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        Infragistics.Web.UI.ListControls.WebDropDown curDDL = (Infragistics.Web.UI.ListControls.WebDropDown)sender;
        UpdateHistoryList(curDDL.SelectedValue);
        // The tab control is looked up by id under phCtrls; when it is not found, only the list is
        // reloaded.
        Infragistics.Web.UI.LayoutControls.WebTab tabMain = (Infragistics.Web.UI.LayoutControls.WebTab)phCtrls.FindControl("tabMain");
        if (tabMain != null)
        {
            tabMain.SelectedIndex = ((ContentTabItem)htTabs["history"]).Index;
        }
    }
    #endregion
    #region Utility
    /// <summary>
    /// Edit link for a callback row, carrying the callback and problem ids and the callback tab
    /// name.
    /// </summary>
    public string GetCallbackUrl(Object objVal)
    {
        string val = objVal.ToString();
        return "ProblemCallbackInfo.aspx?field=" + htTabName["callback"] + "&sys_callback_id=" + val + "&sys_problem_id=" + ViewState["sys_problem_id"].ToString();
    }
    /// <summary>
    /// Any case of "true" shows as Enabled; every other value, including empty, shows as Disabled.
    /// </summary>
    public string GetCallbackStatus(Object objVal)
    {
        string val = objVal.ToString();
        if (val.ToLower() == "true")
        {
            return "Enabled";
        }
        else
        {
            return "Disabled";
        }
    }
    /// <summary>
    /// Only "0" means Scheduled; any other value, including empty, shows as Complete.
    /// </summary>
    public string GetTaskStatus(Object objVal)
    {
        string val = objVal.ToString();
        if (val == "0")
        {
            return "Scheduled";
        }
        else
        {
            return "Complete";
        }
    }
    /// <summary>
    /// Link to a task row with the task tab name for the return path.
    /// </summary>
    public string GetTaskUrl(Object obj)
    {
        return "TaskInfo.aspx?from=problem&field=" + htTabName["task"] + "&sys_action_id=" + obj.ToString() + "&sys_problem_id=" + ViewState["sys_problem_id"];
    }
    #endregion

    #region CostTransaction
    /// <summary>
    /// Opens the cost page for an existing cost id, with back=Problem as in the add-cost button.
    /// </summary>
    public string GetCostTransactionUrl(Object objVal)
    {
        string val = objVal.ToString();
        return "CostTransn.aspx?back=Problem&field=" + htTabName["cost"] + "&sys_cost_id=" + val + "&sys_problem_id=" + ViewState["sys_problem_id"];
    }
    #endregion

    #region Comment
    /// <summary>
    /// Comment link also passes ViewState["inline"] on to the comment page.
    /// </summary>
    public string GetCommntUrl(Object obj)
    {
        return "ProblemCommtInfo.aspx?from=problem&field=" + htTabName["comment"] + "&inline=" + ViewState["inline"] + "&sys_comment_id=" + obj.ToString() + "&sys_problem_id=" + ViewState["sys_problem_id"];
    }
    /// <summary>
    /// Uses the first author value when it is non-empty, otherwise the second, e.g. "" and "jdoe"
    /// gives "jdoe".
    /// </summary>
    public string GetCommntAuthor(Object objUser, Object objEUser)
    {
        string author = objUser.ToString();
        if (author != "")
        {
            return author;
        }
        else
        {
            return objEUser.ToString();
        }
    }
    /// <summary>
    /// Only "1" is Public; any other value is Private.
    /// </summary>
    public string GetCommntVisibleText(Object obj)
    {
        if (obj.ToString() == "1")
        {
            return "Public";
        }
        else
        {
            return "Private";
        }
    }
    /// <summary>
    /// Deletion is offered only when the user has the comment-delete right and the problem is not
    /// closed; both flags come from UpdateCommntList.
    /// </summary>
    public bool GetCommntDelete()
    {
        if (bDelComment && !bClosed)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion

    /// <summary>
    /// Fires when a comment row's child rows are filled, i.e. the row is expanded, and marks that
    /// comment read for the current user.
    /// </summary>
    protected void hdgData_RowIslandsPopulated(object sender, ContainerRowEventArgs e)
    {
        // The row's DataItem wraps the hierarchical data item around a DataRowView, which is
        // unwrapped to read the comment id.
        DataRowView drv = (DataRowView)(((Infragistics.Web.UI.DataSourceControls.WebHierarchyData)(e.Row.DataItem)).Item);
        string sys_comment_id = drv["sys_comment_id"].ToString();
        RequestDA.SetCommentRead(sys_comment_id, Session["User"].ToString());
    }
    /// <summary>
    /// Empty-grid text built from the configured term plus "s", e.g. a request term of "Ticket"
    /// gives "No Tickets".
    /// </summary>
    public string GetNoReqText()
    {
        return "No " + Application["apprequestterm"] + "s";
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
    /// Marks the task in textIdH complete; a non-numeric id does nothing, leaving the dialog open
    /// and the list unchanged.
    /// </summary>
    protected void btnCompltTask_Click(object sender, ImageClickEventArgs e)
    {
        string sysTaskID = textIdH.Text;
        if (LayUtil.IsNumeric(sysTaskID))
        {
            Complete_Task(sysTaskID);
            dialogComComfirm.WindowState = DialogWindowState.Hidden;
            UpdateTaskList();
        }
    }
}
