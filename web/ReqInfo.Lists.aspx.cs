/*
 * Fills the tabbed lists of a request page (tasks, attachments, callbacks, cost, history, linked
 * problems and changes, comments) and handles the buttons and deletes on those tabs. Each
 * Update…List method fetches a DataSet for the request id kept in view state. When the
 * applocaltime setting is "true", it shifts each row's date by the minute offset in
 * Session["UtcTimeset"]. It then binds the grid and usually writes the row count into the tab
 * caption. The add buttons call SaveReqData first and, only if it succeeds, store a target URL in
 * view state under PostConfirmURL, redirecting at once unless PromptPopup returns true.
 * btnDel_Click uses the hidden textItemH/textIdH pair to choose what to delete, then reloads that
 * list.
 */
using System;
using System.Xml;
using System.Data;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;

public partial class Analyst_ReqInfo : System.Web.UI.Page
{


    /// <summary>
    /// Receives the "Total: …" text built in UpdateCostList.
    /// </summary>
    public Label lbCost;
    /// <summary>
    /// Null until UpdateCommntList runs in the current request; btnDel_Click checks comment ids
    /// against it, so the comment list must be loaded earlier in the same request for a comment
    /// delete to pass that check.
    /// </summary>
    private DataSet dsCommnt; // the comments listed on this load



    /// <summary>
    /// Builds the comment grid: top-level rows keyed on sys_comment_id, plus a child band whose
    /// single column holds the comment body. Column setup goes through AddColumn, so every cell is
    /// rendered by a CommentCell template bound to its field.
    /// </summary>
    public WebHierarchicalDataGrid CreateWHDG()
    {
        WebHierarchicalDataGrid hdg = new WebHierarchicalDataGrid();
        hdg.AutoGenerateBands = false;
        hdg.AutoGenerateColumns = false;
        hdg.DataKeyFields = "sys_comment_id";
        hdg.RowIslandsPopulated += new ContainerRowEventHandler(hdgData_RowIslandsPopulated);
        // Depth 4 for both binding and expansion, so child bands are bound and open on the first
        // bind with no expand round trip.
        hdg.InitialDataBindDepth = 4;
        hdg.InitialExpandDepth = 4;
        hdg.Width = System.Web.UI.WebControls.Unit.Parse("100%");
        // View state is off, so no grid state is carried between postbacks through it.
        hdg.EnableViewState = false;

        AddColumn(hdg, "sys_commentdate", "Date", "20%", this);
        AddColumn(hdg, "sys_comment_user", "Author", "15%", this);
        AddColumn(hdg, "sys_commentsubject", "Subject", "40%", this);
        AddColumn(hdg, "sys_visible_euser", "", "5%", this);
        // The extra column is added only when GetCommntDelete returns true, so users without that
        // right get four top-level columns.
        if (GetCommntDelete())
        {
            AddColumn(hdg, "delete", "Date", "5%", this);
        }

        // The child band reads data member "dvDetail", the same name as the dvDetail field, and
        // uses the same key field as the parent.
        Band hdgDetail = new Band();
        hdgDetail.DataMember = "dvDetail";
        hdgDetail.Key = "DetailInfo";
        hdgDetail.DataKeyFields = "sys_comment_id";
        hdgDetail.AutoGenerateColumns = false;
        hdgDetail.ShowHeader = false;
        hdgDetail.ShowFooter = false;
        hdgDetail.IsSelfReference = false;

        // One full-width column with no header, since ShowHeader is false for this band.
        AddColumn(hdgDetail, "sys_comment", "", "100%", this);
        hdg.Bands.Add(hdgDetail);

        return hdg;
    }

    /// <summary>
    /// Adds or reuses the column keyed strField; the header is set only when the column is new,
    /// while width and template are reset on every call. Calling it for "x" with header "Date" and
    /// then with "When" keeps "Date" but applies the second width.
    /// </summary>
    private void AddColumn(Band hdg, string strField, string strHeader, string strWidth, Analyst_ReqInfo page)
    {
        TemplateDataField hdgColumn = (TemplateDataField)hdg.Columns[strField];
        if (hdgColumn == null)
        {
            hdgColumn = new TemplateDataField();
            hdgColumn.Key = strField;
            hdgColumn.Header.Text = strHeader;

            hdg.Columns.Add(hdgColumn);
        }
        // Looked up again by key so both branches continue with the instance held in the
        // collection.
        hdgColumn = (TemplateDataField)hdg.Columns[strField];
        hdgColumn.Width = Unit.Parse(strWidth);
        // Each call installs a fresh CommentCell, so a reused column loses its earlier template.
        hdgColumn.ItemTemplate = new CommentCell(strField, page);
    }

    /// <summary>
    /// Same steps as the Band overload, applied to the grid's own top-level column collection.
    /// </summary>
    private void AddColumn(WebHierarchicalDataGrid hdg, string strField, string strHeader, string strWidth, Analyst_ReqInfo page)
    {
        TemplateDataField hdgColumn = (TemplateDataField)hdg.Columns[strField];
        if (hdgColumn == null)
        {
            hdgColumn = new TemplateDataField();
            hdgColumn.Key = strField;
            hdgColumn.Header.Text = strHeader;

            hdg.Columns.Add(hdgColumn);
        }
        hdgColumn = (TemplateDataField)hdg.Columns[strField];
        hdgColumn.Width = Unit.Parse(strWidth);
        hdgColumn.ItemTemplate = new CommentCell(strField, page);
    }

    /// <summary>
    /// Closed by every branch of btnDel_Click once its delete has run.
    /// </summary>
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;

    /// <summary>
    /// Expected to hold "width,height"; CheckTabSize reads it and clears it.
    /// </summary>
    protected TextBox ele_tabsize;
    /// <summary>
    /// Kind of item to delete ("attach", "callback", "cost", "comment" or "task"); any other value
    /// makes btnDel_Click do nothing.
    /// </summary>
    protected TextBox textItemH;
    /// <summary>
    /// Id of the item to delete; for attachments this is the file name.
    /// </summary>
    protected TextBox textIdH;

    protected WebDataGrid dgAttach;
    protected WebDataGrid dgCallback;
    protected WebDataGrid dgCost;
    protected WebDataGrid dgHistory;
    protected WebDataGrid dgProblem;
    protected WebDataGrid dgChange;

    protected Infragistics.Web.UI.DataSourceControls.DataView dvDetail;

    protected WebDataGrid dgTask;
    /// <summary>
    /// Saves the request first, so the task page opens on stored data. The URL goes into view state
    /// so it survives the postback if PromptPopup takes over instead of redirecting now.
    /// </summary>
    private void btnAddTask_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveReqData())
        {
            // With field "t1" and request 42 this yields
            // "TaskInfo.aspx?from=req&field=t1&sys_request_id=42".
            this.ViewState["PostConfirmURL"] = "TaskInfo.aspx?from=req&field=" + htTabName["task"]
                + "&sys_request_id=" + this.ViewState["sys_request_id"];

            if (!PromptPopup())
            {
                Response.Redirect(this.ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    protected FileUpload fuMain;
    protected Label lbAttachMsg;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogAttachInfo;

    /// <summary>
    /// Besides the attach page URL, stores a return URL to this page's attach tab in
    /// Session["ButtonBack"].
    /// </summary>
    private void btnAttach_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveReqData())
        {
            Session["ButtonBack"] = "ReqInfo.aspx?from=req&field=" + htTabName["attach"]
                + "&sys_request_id=" + this.ViewState["sys_request_id"];
            this.ViewState["PostConfirmURL"] = "ReqAttach.aspx?from=req&field=" + htTabName["attach"]
                + "&sys_request_id=" + this.ViewState["sys_request_id"];

            if (!PromptPopup())
            {
                Response.Redirect(this.ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    private void btnAddCallback_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveReqData())
        {
            // Appends the request id only when CallbackBack already exists and its text does not
            // yet contain that id; when the session value is null nothing is stored.
            if (Session["CallbackBack"] != null && this.ViewState["sys_request_id"] != null &&
                !Session["CallbackBack"].ToString().Contains(this.ViewState["sys_request_id"].ToString()))
            {
                Session["CallbackBack"] = Session["CallbackBack"].ToString() + this.ViewState["sys_request_id"].ToString();
            }

            this.ViewState["PostConfirmURL"] = "ReqCallbackInfo.aspx?from=req&field=" + htTabName["callback"]
                + "&sys_request_id=" + this.ViewState["sys_request_id"];

            if (!PromptPopup())
            {
                Response.Redirect(this.ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    private void btnAddCommnt_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveReqData())
        {
            // strCommentHtml is passed as the CommentHTML parameter exactly as held in the field.
            this.ViewState["PostConfirmURL"] = "ReqCommtInfo.aspx?from=req&field=" + htTabName["comment"]
                +  "&CommentHTML=" + strCommentHtml
                + "&sys_request_id=" + this.ViewState["sys_request_id"];

            if (!PromptPopup())
            {
                Response.Redirect(this.ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    private void btnAddCost_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveReqData())
        {
            // Same rule as for CallbackBack: append the id once, and only to an existing session
            // value.
            if (Session["CostBack"] != null && this.ViewState["sys_request_id"] != null &&
                !Session["CostBack"].ToString().Contains(this.ViewState["sys_request_id"].ToString()))
            {
                Session["CostBack"] = Session["CostBack"].ToString() + this.ViewState["sys_request_id"].ToString();
            }

            this.ViewState["PostConfirmURL"] = "CostTransn.aspx?back=Req&from=req&field=" + htTabName["cost"]
                + "&sys_request_id=" + this.ViewState["sys_request_id"];

            if (!PromptPopup())
            {
                Response.Redirect(this.ViewState["PostConfirmURL"].ToString());
            }
        }
    }

    private void btnLink_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveReqData())
        {
            // Return URL to this page's link tab; unlike the attach handler it carries no
            // from=req.
            Session["ButtonBack"] = "ReqInfo.aspx?field=" + htTabName["link"]
                + "&sys_request_id=" + this.ViewState["sys_request_id"];
            this.ViewState["PostConfirmURL"] = "ReqLink.aspx?back=Req&from=req&field=" + htTabName["link"]
                + "&sys_request_id=" + this.ViewState["sys_request_id"];

            if (!PromptPopup())
            {
                Response.Redirect(this.ViewState["PostConfirmURL"].ToString());
            }
        }
    }


    /// <summary>
    /// Server.UrlEncode makes the file name query-safe, e.g. "a b.txt" becomes "a+b.txt"; the
    /// request id is appended as is.
    /// </summary>
    public string GetAttachUrl(object obj)
    {
        return "~/GetAttachment.aspx?fn=" + Server.UrlEncode(obj.ToString()) +
            "&sys_request_id=" + this.ViewState["sys_request_id"].ToString();
    }

    /// <summary>
    /// Every grid gets the same InitializeRow handler, so they all share one layout step.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        // Apply layout for web datagrids
        dgTask.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        dgAttach.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        dgCost.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        dgProblem.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        dgChange.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        dgHistory.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        dgCallback.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }

    /// <summary>
    /// Whichever grid raised the event, this sets the font on all seven grids, and it runs once for
    /// every row initialized.
    /// </summary>
    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        // Apply layout
        LayUtil.SetFont(dgTask, Application);
        LayUtil.SetFont(dgAttach, Application);
        LayUtil.SetFont(dgCost, Application);
        LayUtil.SetFont(dgProblem, Application);
        LayUtil.SetFont(dgChange, Application);
        LayUtil.SetFont(dgHistory, Application);
        LayUtil.SetFont(dgCallback, Application);
    }

    /// <summary>
    /// Copies the stored "width,height" pair onto every tab element under the form XML root, then
    /// saves the XML. "800,600" gives width "800" and height "600". A value with no comma makes
    /// IndexOf return -1, and Substring(0, -1) throws ArgumentOutOfRangeException.
    /// </summary>
    private void CheckTabSize()
    {
        if (ele_tabsize.Text != "")
        {
            string str = ele_tabsize.Text;
            foreach (XmlElement el in xmlForm.DocumentElement.ChildNodes)
            {
                if (el.Name == "tab" && str != "")
                {
                    string strWidth = str.Substring(0, str.IndexOf(","));
                    string strHeight = str.Substring(str.IndexOf(",") + 1);

                    el.SetAttribute("width", strWidth);
                    el.SetAttribute("height", strHeight);
                }
            }
            // Cleared before saving, so the next postback does not apply the same size again.
            ele_tabsize.Text = "";
            SaveXML();
        }
    }

    /// <summary>
    /// Rebinds the task grid and sets the tab caption to its text plus the count, e.g. "Tasks (3)".
    /// </summary>
    private void UpdateTaskList()
    {
        dgTask.ClearDataSource();
        DataSet ds = RequestDA.GetReqTasks(this.ViewState["sys_request_id"].ToString());

        //Check consider local server time
        if (SysDA.GetSettingValue("applocaltime", Application) == "true" && ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dRow in ds.Tables[0].Rows)
            {
                int nDiffMin = 0;
                // The offset is minutes from Session["UtcTimeset"]: "-300" moves 14:00 to 09:00,
                // and "+0" or a missing value leaves dates unchanged.
                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                {
                    nDiffMin = Convert.ToInt32(Session["UtcTimeset"]);
                }
                dRow["sys_actiondate"] = Convert.ToDateTime(dRow["sys_actiondate"]).AddMinutes(nDiffMin);
            }
        }

        dgTask.DataSource = ds;
        dgTask.DataBind();
        ContentTabItem tb = (ContentTabItem)htTabs["task"];
        // The count is read back from the bound DataSet's first table.
        tb.Text = htTabText["task"] + " (" + ((DataSet)dgTask.DataSource).Tables[0].Rows.Count + ")";
    }

    /// <summary>
    /// Same pattern as UpdateTaskList, except that the shifted date is written back as text.
    /// </summary>
    private void UpdateAttachList()
    {
        dgAttach.ClearDataSource();
        string strSRId = this.ViewState["sys_request_id"].ToString();
        DataSet ds = RequestDA.GetReqAttachment(strSRId);

        //Check consider local server time
        if (SysDA.GetSettingValue("applocaltime", Application) == "true" && ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dRow in ds.Tables[0].Rows)
            {
                int nDiffMin = 0;
                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                {
                    nDiffMin = Convert.ToInt32(Session["UtcTimeset"]);
                }
                DateTime dtTemp = Convert.ToDateTime(dRow["AttachDate"]);
                dtTemp = dtTemp.AddMinutes(nDiffMin);
                // Session["strculture"] is used as a DateTime format string here, so the shown
                // date takes that format only when applocaltime is on.
                dRow["AttachDate"] = dtTemp.ToString(Session["strculture"].ToString());
            }
        }

        dgAttach.DataSource = ds;
        dgAttach.DataBind();
        ContentTabItem tb = (ContentTabItem)htTabs["attach"];
        tb.Text = htTabText["attach"] + " (" + ((DataSet)dgAttach.DataSource).Tables[0].Rows.Count + ")";
    }

    /// <summary>
    /// Same pattern as UpdateTaskList, applied to callback datetimes.
    /// </summary>
    private void UpdateCallbackList()
    {
        dgCallback.ClearDataSource();
        string strSRId = this.ViewState["sys_request_id"].ToString();
        DataSet ds = RequestDA.GetReqCallback(strSRId);

        //Check consider local server time
        if (SysDA.GetSettingValue("applocaltime", Application) == "true" && ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dRow in ds.Tables[0].Rows)
            {
                int nDiffMin = 0;
                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                {
                    nDiffMin = Convert.ToInt32(Session["UtcTimeset"]);
                }
                dRow["sys_callback_datetime"] = Convert.ToDateTime(dRow["sys_callback_datetime"]).AddMinutes(nDiffMin);
            }
        }

        dgCallback.DataSource = ds;
        dgCallback.DataBind();
        ContentTabItem tb = (ContentTabItem)htTabs["callback"];
        tb.Text = htTabText["callback"] + " (" + ((DataSet)dgCallback.DataSource).Tables[0].Rows.Count + ")";
    }

    /// <summary>
    /// Swaps the changed-from/changed-to columns to GridCell templates. Both columns must already
    /// be template columns of the grid, since AddColumn looks them up and does not create them.
    /// </summary>
    private void SetColTooltip(WebDataGrid dgHis)
    {
        AddColumn("sys_changedfrom", dgHis);
        AddColumn("sys_changedto", dgHis);
    }

    private void AddColumn(string strField, WebDataGrid dg)
    {
        TemplateDataField tdfCol = (TemplateDataField)dg.Columns[strField];
        // A column with that key that is missing gives null here, and setting ItemTemplate on it
        // throws.
        tdfCol.ItemTemplate = new GridCell(strField, this);
    }

    /// <summary>
    /// strField is passed to GetReqHistory with the request id to choose which history to list;
    /// unlike the other lists, this one sets no tab caption.
    /// </summary>
    private void UpdateHistoryList(string strField)
    {
        SetColTooltip(dgHistory);
        dgHistory.ClearDataSource();
        DataSet ds = RequestDA.GetReqHistory(this.ViewState["sys_request_id"].ToString(), strField);

        //Check consider local server time
        if (SysDA.GetSettingValue("applocaltime", Application) == "true" && ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dRow in ds.Tables[0].Rows)
            {
                int nDiffMin = 0;
                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                {
                    nDiffMin = Convert.ToInt32(Session["UtcTimeset"]);
                }
                dRow["sys_timestamp"] = Convert.ToDateTime(dRow["sys_timestamp"]).AddMinutes(nDiffMin);
            }
        }

        dgHistory.DataSource = ds;
        dgHistory.DataBind();
    }

    /// <summary>
    /// Reloads both link grids, linked problems first and then linked changes.
    /// </summary>
    private void UpdateLinkList()
    {
        UpdateLinkProblemList();
        UpdateLinkChgList();
    }

    /// <summary>
    /// Same pattern as UpdateTaskList, applied to problem dates, with no tab caption.
    /// </summary>
    private void UpdateLinkProblemList()
    {
        dgProblem.ClearDataSource();
        string strSRId = this.ViewState["sys_request_id"].ToString();
        DataSet ds = RequestDA.GetLinkedProblem(strSRId);

        //Check consider local server time
        if (SysDA.GetSettingValue("applocaltime", Application) == "true" && ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dRow in ds.Tables[0].Rows)
            {
                int nDiffMin = 0;
                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                {
                    nDiffMin = Convert.ToInt32(Session["UtcTimeset"]);
                }
                dRow["sys_problemdate"] = Convert.ToDateTime(dRow["sys_problemdate"]).AddMinutes(nDiffMin);
            }
        }

        dgProblem.DataSource = ds;
        dgProblem.DataBind();
    }

    /// <summary>
    /// Same pattern as UpdateTaskList, applied to change dates, with no tab caption.
    /// </summary>
    private void UpdateLinkChgList()
    {
        dgChange.ClearDataSource();
        string strSRId = this.ViewState["sys_request_id"].ToString();
        DataSet ds = RequestDA.GetLinkedChange(strSRId);

        //Check consider local server time
        if (SysDA.GetSettingValue("applocaltime", Application) == "true" && ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dRow in ds.Tables[0].Rows)
            {
                int nDiffMin = 0;
                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                {
                    nDiffMin = Convert.ToInt32(Session["UtcTimeset"]);
                }
                dRow["sys_changedate"] = Convert.ToDateTime(dRow["sys_changedate"]).AddMinutes(nDiffMin);
            }
        }

        dgChange.DataSource = ds;
        dgChange.DataBind();
    }

    /// <summary>
    /// Works out from the status whether the request is open, and from the user's record what
    /// comments they may see and whether they may delete. It then fetches and rewrites the comments
    /// and rebuilds the ReqHdgCommt.ascx control in hdgCommCell with them.
    /// </summary>
    private void UpdateCommntList()
    {
        //检查是否是开放状态
        Hashtable htOpenStatus = new Hashtable();

        DataSet dsStatus = RequestDA.GetOpenStatus();
        if (dsStatus != null && dsStatus.Tables.Count > 0)
        {
            foreach (DataRow dr in dsStatus.Tables[0].Rows)
            {
                // Hashtable.Add throws ArgumentException if the same status id comes back twice.
                htOpenStatus.Add(dr["sys_status_ID"].ToString(), "true");
            }
        }

        DataSet dsSR = RequestDA.GetReqById(this.ViewState["sys_request_id"].ToString());
        // bClosed is set to false only when the request's status is in the open set; otherwise it
        // keeps whatever value it already held.
        if (dsSR != null && dsSR.Tables.Count > 0 && dsSR.Tables[0].Rows.Count > 0 && htOpenStatus[dsSR.Tables[0].Rows[0]["sys_requeststatus"].ToString()] != null)
        {
            bClosed = false;
        }

        // Stays "1" when no user row is found, which selects the group query below.
        string strArea = "1";
        {
            DataSet ds = UserDA.GetUserInfo(Session["User"].ToString());
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                strArea = ds.Tables[0].Rows[0]["sys_comment_grouppriv"].ToString();
                if (ds.Tables[0].Rows[0]["sys_comment_delete"].ToString() == "1")
                {
                    // Only ever set to true here, never back to false.
                    bDelComment = true;
                }
            }
        }

        DataSet dsC = null;
        if (strArea == "1")
        {
            dsC = RequestDA.GetCommentByReqIdWithGrpRes(this.ViewState["sys_request_id"].ToString(), Session["User"].ToString());
        }
        else
        {
            dsC = RequestDA.GetCommentByReqIdUser(this.ViewState["sys_request_id"].ToString(), Session["User"].ToString());
        }
        // Same DataSet object, so the row edits below are also seen through dsCommnt.
        dsCommnt = dsC;

        //Convert the html style, add a class for the original base
        //Check consider local server time
        if (SysDA.GetSettingValue("applocaltime", Application) == "true" && dsC != null && dsC.Tables.Count > 0)
        {
            foreach (DataRow dRow in dsC.Tables[0].Rows)
            {
                int nDiffMin = 0;
                int nIndex = 0;

                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                {
                    nDiffMin = Convert.ToInt32(Session["UtcTimeset"]);
                }
                dRow["sys_commentdate"] = Convert.ToDateTime(dRow["sys_commentdate"]).AddMinutes(nDiffMin);

                // templateBody and retTemplateBody are fields of the page, overwritten for each
                // row.
                templateBody = dRow["sys_comment"].ToString();
                retTemplateBody = string.Empty;

                // Turns "<base href=…" into "<a href=…" when the text is found after the first
                // character.
                if (templateBody.IndexOf("<base href=") > 0)
                {
                    templateBody = templateBody.Replace("<base", "<a");
                }

                // Lazily matches each id="…" attribute, stopping at the next quote, and replaces
                // it throughout the body with id="A" followed by nIndex. The row is written back
                // only when at least one id matched, and this rewrite runs only when applocaltime
                // is "true".
                Regex regex = new Regex("id=\".*?\"");
                MatchCollection match = regex.Matches(templateBody);
                if (match.Count > 0)
                {
                    String strID = "";

                    foreach (object m in match)
                    {
                        strID = String.Format("id=\"{0}\"", "A" + nIndex.ToString());
                        templateBody = templateBody.Replace(m.ToString(), strID);
                    }
                    dRow["sys_comment"] = templateBody;
                }
            }
        }


        // Runs whatever the applocaltime setting, over every table, and addresses the body by
        // column position 6, so the column order of the comment queries matters here.
        string strtemplateBody = string.Empty;
        foreach (DataTable dt in dsC.Tables)
        {
            foreach (DataRow dr in dt.Rows)
            {
                strtemplateBody = dr[6].ToString();
                if (strtemplateBody.IndexOf("<base href=") > 0)
                {
                    strtemplateBody = strtemplateBody.Replace("<base", "<a");
                }

                dr[6] = strtemplateBody;
            }
        }

        // Emptied first so each call leaves exactly one comment control in the cell.
        hdgCommCell.Controls.Clear();
        Control ctlComment = LayUtil.LoadControl(this.Page,
            "ReqHdgCommt.ascx"
            , this.ViewState["sys_request_id"].ToString()
            , htTabName
            , dsC
            , bClosed
            , this.bDelComment
            , strCommentHtml);

        hdgCommCell.Controls.Add(ctlComment);
        ContentTabItem tb = (ContentTabItem)htTabs["comment"];
        // Counts the first table of the comment DataSet, after the rewrites above.
        tb.Text = htTabText["comment"] + " (" + dsC.Tables[0].Rows.Count + ")";
    }

    /// <summary>
    /// Link to a linked problem; it sends the user back to this request's link tab.
    /// </summary>
    public string GetProblemUrl(object obj)
    {
        return "ProblemInfo.aspx?field=" + htTabName["link"] + "&from=req&sys_request_id=" + this.ViewState["sys_request_id"].ToString() + "&sys_problem_id="
            + obj.ToString();
    }

    /// <summary>
    /// Link to a linked change, built the same way as GetProblemUrl.
    /// </summary>
    public string GetChangeUrl(object obj)
    {
        return "ChangeInfo.aspx?field=" + htTabName["link"] + "&from=req&sys_request_id=" + this.ViewState["sys_request_id"].ToString() + "&sys_change_id="
            + obj.ToString();
    }

    /// <summary>
    /// Sets the total label, then binds the cost rows with the same time shift as the other lists.
    /// When no total row exists, the label is the currency setting followed by "0.00", e.g. "Total:
    /// $0.00".
    /// </summary>
    private void UpdateCostList()
    {
        dgCost.ClearDataSource();
        DataSet dsTotal = CostDA.GetReqTotalCost(this.ViewState["sys_request_id"].ToString());
        if (dsTotal != null && dsTotal.Tables.Count > 0 && dsTotal.Tables[0].Rows.Count > 0)
        {
            lbCost.Text = "Total: " + CostDA.FormatCost(dsTotal.Tables[0].Rows[0]["CostTotal"], SysDA.GetSettingValue("appcostcurrency", Application));
        }
        else
        {
            lbCost.Text = "Total: " + SysDA.GetSettingValue("appcostcurrency", Application) + "0.00";
        }

        DataSet ds = CostDA.GetReqCost(this.ViewState["sys_request_id"].ToString());

        //Check consider local server time
        if (SysDA.GetSettingValue("applocaltime", Application) == "true" && ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dRow in ds.Tables[0].Rows)
            {
                int nDiffMin = 0;
                if (Convert.ToString(Session["UtcTimeset"]) != "+0" && Session["UtcTimeset"] != "" && Session["UtcTimeset"] != null)
                {
                    nDiffMin = Convert.ToInt32(Session["UtcTimeset"]);
                }
                dRow["sys_cost_date"] = Convert.ToDateTime(dRow["sys_cost_date"]).AddMinutes(nDiffMin);
            }
        }

        dgCost.DataSource = ds;
        dgCost.DataBind();
        ContentTabItem tb = (ContentTabItem)htTabs["cost"];
        tb.Text = htTabText["cost"] + " (" + ((DataSet)dgCost.DataSource).Tables[0].Rows.Count + ")";
    }

    /// <summary>
    /// Deletes the item named by textIdH, choosing the kind from textItemH. Each branch closes the
    /// confirm dialog and reloads only its own list. Callbacks, costs, tasks and comments are
    /// deleted only when the id appears in this request's list; attachments are deleted by file
    /// name under the request id.
    /// </summary>
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        if (textItemH.Text == "attach")
        {
            string strFilename = textIdH.Text;
            RequestDA.DelReqFile(this.ViewState["sys_request_id"].ToString(),
                strFilename);
            dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Closed;
            UpdateAttachList();
        }
        else if (textItemH.Text == "callback")
        {
            string strCallbackId = textIdH.Text;
            // Only a callback, cost or task that this request has.
            if (LayUtil.ListsValue(RequestDA.GetReqCallback(this.ViewState["sys_request_id"].ToString()), "sys_callback_id", strCallbackId))
                RequestDA.DeleteReqCallback(strCallbackId);
            dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Closed;
            UpdateCallbackList();
        }
        else if (textItemH.Text == "cost")
        {
            string strCostId = textIdH.Text;
            if (LayUtil.ListsValue(CostDA.GetReqCost(this.ViewState["sys_request_id"].ToString()), "sys_cost_id", strCostId))
            {
                // The cost's transactions are removed before the cost record itself.
                CostDA.DelCostTransactions(strCostId);
                CostDA.DelCost(strCostId);
            }
            dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Closed;
            UpdateCostList();
        }
        else if (textItemH.Text == "comment")
        {
            string strCommentId = textIdH.Text;
            // Only where the list offers deletion, and only a comment that it lists for this request.
            if (GetCommntDelete() && LayUtil.ListsValue(dsCommnt, "sys_comment_id", strCommentId))
                RequestDA.DelComment(strCommentId);
            dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Closed;
            UpdateCommntList();
        }
        else if (textItemH.Text == "task")
        {
            string strTaskId = textIdH.Text;
            if (LayUtil.ListsValue(RequestDA.GetReqTasks(this.ViewState["sys_request_id"].ToString()), "sys_action_id", strTaskId))
                RequestDA.DelTask(strTaskId);
            dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Closed;
            UpdateTaskList();
        }
    }

    /// <summary>
    /// Checks the extension, lowercased so "EXE" is caught, against a block list, then the
    /// overwrite rule, then saves. On success it closes the dialog and reloads the attachment list;
    /// on any rule or failure it only sets lbAttachMsg.
    /// </summary>
    protected void btnUpload_Click(object sender, ImageClickEventArgs e)
    {
        string strFile = fuMain.FileName;
        string strExt = LayUtil.GetFileExt(strFile).ToLower();
        if (strExt == "dll" || strExt == "hta" || strExt == "exe" || strExt == "vbs"
            || strExt == "asp" || strExt == "aspx" || strExt == "js"
            || strExt == "asa" || strExt == "asax" || strExt == "ascx" || strExt == "ashx" || strExt == "asmx" || strExt == "axd"
            || strExt == "cer" || strExt == "config" || strExt == "cshtml" || strExt == "vbhtml" || strExt == "svc" || strExt == "soap"
            || strExt == "rem" || strExt == "xamlx" || strExt == "shtml" || strExt == "shtm" || strExt == "stm"
            || strExt == "cdx" || strExt == "master")
        {
            lbAttachMsg.Text = "You are not permitted to upload illegal file types.";
            return;
        }
        // Blocks overwriting an existing file only for end users, and only when
        // appenduserattachoverwrite is "false"; other roles may always overwrite.
        if (RequestDA.ReqFileExist(this.ViewState["sys_request_id"].ToString(),
            strFile) && Session["Role"].ToString() == "enduser"
            && Application["appenduserattachoverwrite"].ToString() == "false")
        {
            lbAttachMsg.Text = "You are not permitted to overwrite attachments.";
            return;
        }
        try
        {
            fuMain.SaveAs(RequestDA.GetReqFileFullPath(this.ViewState["sys_request_id"].ToString(),
            strFile));
            dialogAttachInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Closed;
            UpdateAttachList();
        }
        catch
        {
            lbAttachMsg.Text = "Failed to upload attachment.";
            return;
        }
    }
}
