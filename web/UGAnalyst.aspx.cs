/*
 * Admin page that lists the application's users and lets an administrator delete one, set the
 * skills, request classes and sites a user belongs to, and set a password. Page_Load runs on every
 * request: it checks the admin login, resets the delete-dialog controls and rebinds the user grid,
 * and it rebuilds any open class or site dialog grid. That rebuild lets the checkboxes created at
 * run time exist again and fire their change events. The hidden text box textNameH carries the
 * selected user name between postbacks, and every edit handler reads it. Deleting takes up to
 * three steps: btnDel_Click counts the user's connected records, one of the radio handlers picks
 * purge or move, and btnRmvDel_Click carries out that choice.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections;

public partial class Admin_UGAnalyst : System.Web.UI.Page
{
    /// <summary>
    /// The user list returned by UserDA.GetUsers. UpdateList replaces it on every load and after
    /// each delete, so it always reflects the current request only.
    /// </summary>
    public DataSet ds;
    /// <summary>
    /// Site ids already assigned to the user whose site dialog is open, each mapped to "true".
    /// InitSiteList rebuilds it before binding, and CheckSiteTemplate.IsEnable reads it while that
    /// binding runs in the same request.
    /// </summary>
    private Hashtable htComSite;
    /// <summary>
    /// Skill paths held by the user whose skill tree is being shown, keyed by the second column of
    /// UserDA.GetAnalSkills. DispTree must fill it before LoadClassTypesTree runs, because
    /// LoadSubTree looks up every node in it.
    /// </summary>
    private Hashtable htTypeClass;
    /// <summary>
    /// Request class ids assigned to the user whose class dialog is open, each mapped to "true".
    /// InitReqClassList fills it, and CheckReqClassTemplate.IsEnable reads it during binding.
    /// </summary>
    private Hashtable htUserClass;

    /// <summary>
    /// Sets up a known starting state before any click handler runs; click handlers run later in
    /// the page cycle and override these defaults. The dialog grids are rebuilt for the user named
    /// in textNameH, so a handler must set that text before it opens a dialog.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The admin login check comes before anything else, so no control is set up and no data is
        // read for a session that fails it.
        LayUtil.CheckLoginAdmin(Session, Response);
        // Each postback starts with the plain delete button and message shown and the move or
        // purge confirm button hidden; the radio and dropdown handlers swap these later in the
        // same request.
        btnRmvDel.Visible = false;
        btnDel.Visible = true;
        lblMvmsg.Visible = false;
        lbDelMSG.Visible = true;
        dialogDelConfirm.Header.CaptionText = "Please Confirm to Update complete";
        lblHedMsg.Visible = true;

        // Captions, column headers and the hidden dialog states are set only on the first request;
        // on postbacks the controls keep the values they already hold.
        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        // The grid is rebound on postbacks too, so its row buttons exist again before their click
        // events are raised.
        UpdateList();

        // When the request class dialog is open, its grid and checkboxes are rebuilt with the same
        // IDs, so a checkbox's CheckedChanged handler can fire in this postback.
        if (dialogSelReqClass.WindowState != Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden)
        {
            InitReqClassList(textNameH.Text);
        }
        // Same rebuild for the site dialog, so site checkbox changes made by the user reach
        // CheckSiteTemplate.CheckBtn_CheckedChanged.
        if (dialogSelSite.WindowState != Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden)
        {
            InitSiteList(textNameH.Text);
        }
    }

    /// <summary>
    /// Attaches the same row handler to all four grids before Page_Load binds them, so font
    /// settings are applied each time any of them builds a row.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        this.dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
        this.dgSiteList.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
        this.dgSiteListWithoutCom.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
        this.dgReqClass.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }

    /// <summary>
    /// Runs once for every row initialized in any of the four grids, and each time it reapplies the
    /// font to the whole form, so the work grows with the number of rows.
    /// </summary>
    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, Application);
    }

    /// <summary>
    /// Runs only on the first request. It hides every dialog and builds the captions and headers
    /// from application-level wording such as appsiteterm and apprequestterm.
    /// </summary>
    private void InitMyCtrl()
    {
        dialogRequestTypes.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogSelSite.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogSelSite.Header.CaptionText = "Select " + Application["appsiteterm"];
        dialogSelReqClass.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogSelReqClass.Header.CaptionText = "Select " + Application["apprequestterm"] + " Class";
        dialogSetPass.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        lbTTL.Text = "Manage " + Application["appuserterm"];
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        // The column indexes used here (2 and 4 of dg, 0 of dgReqClass, 0 and 1 of dgSiteList, 0
        // of dgSiteListWithoutCom) depend on the column order declared in the page markup.
        dg.Columns[2].Header.Text = Application["apprequestterm"].ToString() + " Class";
        dg.Columns[4].Header.Text = Application["appsiteterm"].ToString();

        dgReqClass.Columns[0].Header.Text = Application["apprequestterm"].ToString() + " Class";
        dgSiteList.Columns[0].Header.Text = Application["appcompanyterm"].ToString();
        dgSiteList.Columns[1].Header.Text = Application["appsiteterm"].ToString();
        dgSiteListWithoutCom.Columns[0].Header.Text = Application["appsiteterm"].ToString();

        SetButton();
        LayUtil.SetFont(this.form1, Application);
    }

    /// <summary>
    /// When LicenseDA.AddNewUser allows another user, the Add link opens UserInfo.aspx. Otherwise
    /// it shows a warning icon with no target and a licence-limit message. btnDel_Click calls this
    /// again after a delete, so freeing a seat turns the Add link back on.
    /// </summary>
    private void SetButton()
    {
        if (LicenseDA.AddNewUser(this.Application))
        {
            hlAdd.ImageUrl = "Application_Images/24x24/add_icon_24px.png";
            hlAdd.NavigateUrl = "UserInfo.aspx";
            hlAdd.ToolTip = "Add";
            lbLicMsg.Text = "";
        }
        else
        {
            hlAdd.ImageUrl = "Application_Images/Custom/Warning.gif";
            hlAdd.NavigateUrl = "";
            hlAdd.ToolTip = "";
            lbLicMsg.Text = "The " + Application["appuserterm"] + " license limit has been reached";
        }
    }

    /// <summary>
    /// Clears the grid first, so when GetUsers returns null or no tables the grid is left empty
    /// rather than showing stale rows.
    /// </summary>
    private void UpdateList()
    {
        dg.ClearDataSource();
        ds = UserDA.GetUsers();
        if (ds != null && ds.Tables.Count > 0)
        {
            dg.DataSource = ds;
            dg.DataBind();
        }
    }

    /// <summary>
    /// Used after a finished delete or a close: it hides the confirm dialog and reloads the list so
    /// removed users disappear.
    /// </summary>
    private void UpdatePage()
    {
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateList();
    }

    /// <summary>
    /// Works on the user named in textNameH. It refuses the built-in admin and the logged-in user,
    /// then asks UserDA for 17 separate counts of connected records. If any count is positive, it
    /// writes an HTML breakdown into lbDelMSG1 and shows the purge and move options. Otherwise it
    /// deletes the user's own rows and then the user.
    /// </summary>
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        string strName = textNameH.Text;
        // The delete button is hidden in the browser right away. It shows again only after a
        // direct delete succeeds or when one of the radio options is picked, so on the two refusal
        // paths it stays hidden.
        btnDel.Style["visibility"] = "hidden";

        // The comparison is done on lower-cased text, so "ADMIN" or "Admin" is refused as well.
        if (strName.ToLower() == "admin")
        {
            lbDelMSG.Text = "The " + Application["appuserterm"] + " 'Admin' is built-in. It cannot be deleted.";
            return;
        }
        // The session's "User" value is compared case-insensitively with the name to delete, so a
        // user cannot delete their own account.
        if (strName.ToLower() == Session["User"].ToString().ToLower())
        {
            lbDelMSG.Text = "You can't remove a " + Application["appuserterm"] + " you are currently logged on as.";
            return;
        }

        int cntDepReq = UserDA.GetDepReq(strName);
        int cntDepAct = UserDA.GetDepAct(strName);
        int cntDepPriority = UserDA.GetDepPriority(strName);
        int cntDepReqTypeAssignTo = UserDA.GetDepReqTypeAssignTo(strName);
        int cntDepComm = UserDA.GetDepComm(strName);
        int cntDepReqTempl = UserDA.GetDepReqTempl(strName);
        int cntDepActionTempl = UserDA.GetDepActionTempl(strName);
        int cntProblem = UserDA.GetDepProblem(strName);
        int cntChg = UserDA.GetDepChg(strName);
        int cntChgReqType = UserDA.GetDepChgReqType(strName);
        int cntChgApproval = UserDA.GetDepChgApproval(strName);
        int cntReqTypeAction = UserDA.GetDepReqTypeAction(strName);
        int cntDeptManager = UserDA.GetDepDeptManager(strName);
        int cntSiteManager = UserDA.GetDepSiteManager(strName);
        int cntSusspend = UserDA.GetDepSuspension(strName);
        int cntAbsUser = UserDA.GetAbsenceUser(strName);
        int cntAbsApprover = UserDA.GetAbsenceApprover(strName);

        // A single positive count among the 17 blocks a direct delete; the user must then choose
        // either purge or move.
        if (cntDepReq > 0 || cntDepAct > 0 || cntDepPriority > 0 || cntDepReqTypeAssignTo > 0 || cntDepComm > 0 ||
            cntDepReqTempl > 0 || cntDepActionTempl > 0 || cntProblem > 0 || cntChg > 0 || cntChgReqType > 0 || cntChgApproval > 0 ||
            cntReqTypeAction > 0 || cntDeptManager > 0 || cntSiteManager > 0 || cntSusspend > 0 || cntAbsUser > 0 || cntAbsApprover > 0)
        {
            // Both options are shown unchecked, so nothing runs until one is picked; checked_pruge
            // or checked_analystchange then swaps btnDel for btnRmvDel.
            rbnPruge.Visible = true;
            rbnAnalassign.Visible = true;
            lbDelMSG.Visible = false;
            lbDelMSG1.Visible = true;
            rbnPruge.Checked = false;
            rbnAnalassign.Checked = false;
            lbDelMSG1.Text = "";
            // The user name is HTML-encoded because lbDelMSG1 is rendered as markup joined by <br
            // /> tags; the application wording is inserted as it stands.
            lbDelMSG1.Text = "Cannot delete analyst – " + HttpUtility.HtmlEncode(strName) + "</p>";

           
            lbDelMSG1.Text = lbDelMSG1.Text + Application["appuserterm"] + " " + HttpUtility.HtmlEncode(strName) + " has connected records as follows:<br />";
            // Splits connected requests by status. For each status from Getstatus, it counts the
            // user's request rows with an equal sys_status and adds a line only when that count is
            // positive. For example, with the request term "Request", 3 open rows give "3 - Open
            // Requests" and 1 closed row gives "1 - Closed Request". A status missing from
            // Getstatus is not listed.
            if (cntDepReq > 0)
            {
                //get connected request counts
                DataTable dtReq = UserDA.GetDepReq1(strName);
                DataSet dssReq = UserDA.Getstatus();
                if (dtReq != null || (dtReq.Rows.Count >= 0))
                {
                    if (dssReq != null || (dssReq.Tables.Count > 0))
                    {
                        foreach (DataRow dr in dssReq.Tables[0].Rows)
                        {
                            int flag = (from c in dtReq.AsEnumerable() where c.Field<string>("sys_status") == dr["sys_status"].ToString() select c).Count();
                            if (flag > 0)
                            {
                                lbDelMSG1.Text = lbDelMSG1.Text + flag + " - " + dr["sys_status"].ToString() + " " + Application["apprequestterm"];
                                if (flag > 1)
                                {
                                    lbDelMSG1.Text = lbDelMSG1.Text + "s";
                                }
                                lbDelMSG1.Text = lbDelMSG1.Text + "<br />";
                            }

                        }                       

                    }
                }
            }


            // Each remaining count adds one line of the form "The <user term> is against N
            // <term>", with "s" appended when N is above 1. For example, 2 actions give "...
            // against 2 Actions".
            if (cntDepAct > 0)
            {
                lbDelMSG1.Text = lbDelMSG1.Text + "The " + Application["appuserterm"] + " is against " + cntDepAct.ToString() + " " + Application["appactionterm"];
                if (cntDepAct > 1)
                {
                    lbDelMSG1.Text = lbDelMSG1.Text + "s";
                }
                lbDelMSG1.Text = lbDelMSG1.Text + "<br />";
            }
            if (cntDepPriority > 0)
            {
                lbDelMSG1.Text = lbDelMSG1.Text + "The " + Application["appuserterm"] + " is against " + cntDepPriority.ToString() + " " + Application["apppriorityterm"];
                if (cntDepPriority > 1)
                {
                    lbDelMSG1.Text = lbDelMSG1.Text + "s";
                }
                lbDelMSG1.Text = lbDelMSG1.Text + "<br />";
            }
            if (cntDepReqTypeAssignTo > 0)
            {
                lbDelMSG1.Text = lbDelMSG1.Text + "The " + Application["appuserterm"] + " is assignedto against " + cntDepReqTypeAssignTo.ToString() + " " + Application["apprequesttypeterm"];
                if (cntDepReqTypeAssignTo > 1)
                {
                    lbDelMSG1.Text = lbDelMSG1.Text + "s";
                }
                lbDelMSG1.Text = lbDelMSG1.Text + "<br />";
            }
            if (cntDepComm > 0)
            {
                lbDelMSG1.Text = lbDelMSG1.Text + "The " + Application["appuserterm"] + " is against " + cntDepComm.ToString() + " " + Application["appcommentterm"];
                if (cntDepComm > 1)
                {
                    lbDelMSG1.Text = lbDelMSG1.Text + "s";
                }
                lbDelMSG1.Text = lbDelMSG1.Text + "<br />";
            }
            if (cntDepReqTempl > 0)
            {
                lbDelMSG1.Text = lbDelMSG1.Text + "The " + Application["appuserterm"] + " is against " + cntDepReqTempl.ToString() + " " + Application["apprequestterm"] + " Template";
                if (cntDepReqTempl > 1)
                {
                    lbDelMSG1.Text = lbDelMSG1.Text + "s";
                }
                lbDelMSG1.Text = lbDelMSG1.Text + "<br />";
            }
            if (cntDepActionTempl > 0)
            {
                lbDelMSG1.Text = lbDelMSG1.Text + "The " + Application["appuserterm"] + " is against " + cntDepActionTempl.ToString() + " Recurring " + Application["appactionterm"];
                if (cntDepActionTempl > 1)
                {
                    lbDelMSG1.Text = lbDelMSG1.Text + "s";
                }
                lbDelMSG1.Text = lbDelMSG1.Text + "<br />";
            }
            // Problems use the same per-status breakdown as requests, with the fixed word
            // "Problem" in place of the request term.
            if (cntProblem > 0)
            {
                //get connected problem counts
                DataTable dtProb = UserDA.GetDepProblem1(strName);
                DataSet dssProb = UserDA.Getstatus();
                if (dtProb != null || (dtProb.Rows.Count >= 0))
                {
                    if (dssProb != null || (dssProb.Tables.Count > 0))
                    {
                        foreach (DataRow dr in dssProb.Tables[0].Rows)
                        {
                            int flag = (from c in dtProb.AsEnumerable() where c.Field<string>("sys_status") == dr["sys_status"].ToString() select c).Count();
                            if (flag > 0)
                            {
                                lbDelMSG1.Text = lbDelMSG1.Text + flag + " - " + dr["sys_status"].ToString() + " Problem";
                                if (flag > 1)
                                {
                                    lbDelMSG1.Text = lbDelMSG1.Text + "s";
                                }
                                lbDelMSG1.Text = lbDelMSG1.Text + "<br />";
                            }

                        }

                    }
                }
            }
            // Changes use the same per-status breakdown, labelled "Change".
            if (cntChg > 0)
            {
                //get connected Change counts
                DataTable dtChg = UserDA.GetDepChg1(strName);
                DataSet dssChg = UserDA.Getstatus();
                if (dtChg != null || (dtChg.Rows.Count >= 0))
                {
                    if (dssChg != null || (dssChg.Tables.Count > 0))
                    {
                        foreach (DataRow dr in dssChg.Tables[0].Rows)
                        {
                            int flag = (from c in dtChg.AsEnumerable() where c.Field<string>("sys_status") == dr["sys_status"].ToString() select c).Count();
                            if (flag > 0)
                            {
                                lbDelMSG1.Text = lbDelMSG1.Text + flag + " - " + dr["sys_status"].ToString() + " Change";
                                if (flag > 1)
                                {
                                    lbDelMSG1.Text = lbDelMSG1.Text + "s";
                                }
                                lbDelMSG1.Text = lbDelMSG1.Text + "<br />";
                            }

                        }

                    }
                }               
            }
            if (cntChgReqType > 0)
            {
                lbDelMSG1.Text = lbDelMSG1.Text + "The " + Application["appuserterm"] + " is against " + cntChgReqType.ToString() + " Change Request Type";
                if (cntChgReqType > 1)
                {
                    lbDelMSG1.Text = lbDelMSG1.Text + "s";
                }
                lbDelMSG1.Text = lbDelMSG1.Text + "<br />";
            }
            if (cntChgApproval > 0)
            {
                lbDelMSG1.Text = lbDelMSG1.Text + "The " + Application["appuserterm"] + " is against " + cntChgApproval.ToString() + " Change Approval";
                if (cntChgApproval > 1)
                {
                    lbDelMSG1.Text = lbDelMSG1.Text + "s";
                }
                lbDelMSG1.Text = lbDelMSG1.Text + "<br />";
            }
            if (cntReqTypeAction > 0)
            {
                lbDelMSG1.Text = lbDelMSG1.Text + "The " + Application["appuserterm"] + " is against " + cntReqTypeAction.ToString() + " " + Application["apprequesttypeterm"] + " " + Application["appactionterm"];
                if (cntReqTypeAction > 1)
                {
                    lbDelMSG1.Text = lbDelMSG1.Text + "s";
                }
                lbDelMSG1.Text = lbDelMSG1.Text + "<br />";
            }
            if (cntDeptManager > 0)
            {
                lbDelMSG1.Text = lbDelMSG1.Text + "The " + Application["appuserterm"] + " is manager against " + cntDeptManager.ToString() + " " + Application["appeclientterm"];
                if (cntDeptManager > 1)
                {
                    lbDelMSG1.Text = lbDelMSG1.Text + "s";
                }
                lbDelMSG1.Text = lbDelMSG1.Text + "<br />";
            }
            if (cntSiteManager > 0)
            {
                lbDelMSG1.Text = lbDelMSG1.Text + "The " + Application["appuserterm"] + " is manager against " + cntSiteManager.ToString() + " " + Application["appsiteterm"];
                if (cntSiteManager > 1)
                {
                    lbDelMSG1.Text = lbDelMSG1.Text + "s";
                }
                lbDelMSG1.Text = lbDelMSG1.Text + "<br />";
            }
            if (cntSusspend > 0)
            {
                lbDelMSG1.Text = lbDelMSG1.Text + "The " + Application["appuserterm"] + " is against " + cntSusspend.ToString() + " suspension";
                if (cntSusspend > 1)
                {
                    lbDelMSG1.Text = lbDelMSG1.Text + "s";
                }
                lbDelMSG1.Text = lbDelMSG1.Text + "<br />";
            }
            if (cntAbsUser > 0)
            {
                lbDelMSG1.Text = lbDelMSG1.Text + "The " + Application["appuserterm"] + " is against " + cntAbsUser.ToString() + " " + Application["appuserterm"] + " Absence";
                if (cntAbsUser > 1)
                {
                    lbDelMSG1.Text = lbDelMSG1.Text + "s";
                }
                lbDelMSG1.Text = lbDelMSG1.Text + "<br />";
            }
            if (cntAbsApprover > 0)
            {
                lbDelMSG1.Text = lbDelMSG1.Text + "The " + Application["appuserterm"] + " is against " + cntAbsApprover.ToString() + " approver";
                if (cntAbsApprover > 1)
                {
                    lbDelMSG1.Text = lbDelMSG1.Text + "s";
                }
                lbDelMSG1.Text = lbDelMSG1.Text + "<br />";
            }

        }
        else
        {
            //perform delete
            UserDA.DeleteUserStatusAccess(strName);
            // This path is reached only when all 17 counts are zero, so only the user's own
            // settings, memberships, logins and views are removed here.
            UserDA.DeleteUserReqClass(strName);
            UserDA.DeleteUserReqType(strName);
            UserDA.DeleteUserGrp(strName);
            UserDA.DeleteUserSite(strName);
            UserDA.DeleteUserUnAval(strName);
            UserDA.DeleteUserWhiteBoard(strName);
            UserDA.DeleteUserCommentsViewed(strName);
            UserDA.DeleteUserCallback(strName);
            UserDA.DeleteUserCab(strName);
            UserDA.DeleteUserQAMenu(strName);
            UserDA.DeleteUserLogin(strName);
            UserDA.DeleteUserReportAllow(strName);
            UserDA.DeleteUserChangeApprovalTemplate(strName);
            // The user row is removed last, after every row keyed by that user name.
            UserDA.DeleteUser(strName);

            // The licence check runs again because removing a user can bring the count back under
            // the limit. The delete button is shown again and the list is reloaded without the
            // removed user.
            SetButton();
            dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            btnDel.Style["visibility"] = "visible";
            UpdatePage();
        }

        // These texts are set on every path through the method, including refusals and a finished
        // delete, but they are only seen where their controls are visible.
        lblHedMsg.Text = "<br />To delete the " + Application["appuserterm"] + " please move records to another "+ Application["appuserterm"] + " OR purge all records using the options below:<br />";
        rbnAnalassign.Text = "Move all connected records to another " + Application["appuserterm"] + "<br />";
        rbnPruge.Text = "Purge all connected records for " + HttpUtility.HtmlEncode(strName) + " " + Application["appuserterm"] + "<br />";

    }

    /// <summary>
    /// Clears the dependency breakdown and hides the options and the dropdown, so the next delete
    /// attempt starts from an empty message.
    /// </summary>
    protected void btnClose_Click(object sender, ImageClickEventArgs e)
    {
        lbDelMSG1.Visible = false;
        lbDelMSG1.Text = "";
        rbnPruge.Visible = false;
        rbnAnalassign.Visible = false;
        ddAnalyst.Visible = false;
        UpdatePage();
    }

    /// <summary>
    /// Carries out the option chosen after btnDel_Click found connected records. Purge deletes
    /// every connected request, problem, change and task together with their child rows, then the
    /// user's own rows and the user. Move reassigns those records to the user picked in ddAnalyst
    /// before deleting. If neither option is checked, only the header is hidden and the list
    /// reloaded.
    /// </summary>
    protected void btnRmvDel_Click(object sender, ImageClickEventArgs e)
    {

        string strName = textNameH.Text;
        lblHedMsg.Visible = false;
        dialogDelConfirm.Header.CaptionText = "Update Complete";
        if (rbnPruge.Checked)
        {
            #region Purge
            //get requests with connection to removing user using SQL query
            DataSet dsspReq = SysUtlDA.GetRequest(strName);
            // Each request linked to the user is removed with all its child rows through PurgeReq;
            // the query is expected to return at least one table.
            if (dsspReq.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsspReq.Tables[0].Rows)
                {
                    PurgeReq(dr["sys_request_id"].ToString());
                }

            }

            // A second query finds more requests linked to the user, and each goes through the
            // same PurgeReq steps.
            DataSet dsspReqRespondTo = SysUtlDA.GetRequestRespond(strName);
            if (dsspReqRespondTo.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsspReqRespondTo.Tables[0].Rows)
                {
                    PurgeReq(dr["sys_request_id"].ToString());
                }
            }

            //get problem with connection to removing user using SQL query
            DataSet dsspProb = SysUtlDA.GetProblem(strName);
            // Each problem linked to the user is removed through PurgeProblem.
            if (dsspProb.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsspProb.Tables[0].Rows)
                {
                    PurgeProblem(dr["sys_problem_id"].ToString());
                }
            }

            //get change with connection to removing user using SQL query
            DataSet dsspChg = SysUtlDA.GetChange(strName);
            // Each change linked to the user is removed through PurgeChg.
            if (dsspChg.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsspChg.Tables[0].Rows)
                {
                    PurgeChg(dr["sys_change_id"].ToString());
                }
            }

            //get task with connection to removing  user using SQL query 
            DataSet ssTsk = SysUtlDA.GetTask(strName);
            // Each task linked to the user is removed by id through PurgeTask.
            if (ssTsk.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ssTsk.Tables[0].Rows)
                {
                    PurgeTask(dr["sys_action_id"].ToString());
                }
            }
            UserDA.DeleteUserStatusAccess(strName);
            UserDA.DeleteUserReqClass(strName);
            UserDA.DeleteUserReqType(strName);
            UserDA.DeleteUserGrp(strName);
            UserDA.DeleteUserSite(strName);
            UserDA.DeleteUserUnAval(strName);
            UserDA.DeleteUserWhiteBoard(strName);
            // The user's templates are not deleted; they go through the same move call as the
            // reassign branch, with an empty string as the new owner.
            SysUtlDA.MoveTemplettoAnotherOwnedby("", strName);
            //get commentID with connection to removing user using SQL query
            DataSet dsComments = SysUtlDA.GetCommentID(strName);
            // For each of the user's comments, its viewed rows are removed first, and then
            // DeleteUserComments removes the comments themselves.
            if (dsComments.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsComments.Tables[0].Rows)
                {
                    PurgecommtViewed(dr["sys_comment_id"].ToString());
                }
            }
            UserDA.DeleteUserComments(strName);
            UserDA.DeleteUserCallback(strName);
            UserDA.DeleteUserCab(strName);
            UserDA.DeleteUserQAMenu(strName);
            UserDA.DeleteUserLogin(strName);
            UserDA.DeleteUserReportAllow(strName);
            UserDA.DeleteUserChangeApprovalTemplate(strName);
            // Suspension rows, one of the counted dependencies, are removed here before the user
            // row.
            UserDA.DeleteUserSuspend(strName);
            UserDA.DeleteUser(strName);


            // After success, only the result message and the close button remain, so the same
            // delete cannot be submitted again from this dialog.
            lbDelMSG.Visible = false;
            lbDelMSG1.Visible = false;
            rbnPruge.Visible = false;
            rbnAnalassign.Visible = false;
            ddAnalyst.Visible = false;
            btnDel.Visible = false;
            btnRmvDel.Visible = false;
            lblMvmsg.Visible = true;
            btnClose.ToolTip = "Close";
            lblMvmsg.Text = "Successfully purged records and deleted " + Application["appuserterm"] + " " + HttpUtility.HtmlEncode(strName);
        }
            #endregion
        else if (rbnAnalassign.Checked)
        {
            #region Move all connected records to another Analyst
            //get move anaylst name by drop down list text
            string strNewUser = ddAnalyst.SelectedItem.ToString();

            // The target user is the dropdown text filled by checked_analystchange. Every SysUtlDA
            // move or update call takes the new name first and the removed name second.
            SysUtlDA.MoveReqtoAnotherUser(strNewUser, strName);
            SysUtlDA.MoveReqtoAnotherUserRespond(strNewUser, strName);
            SysUtlDA.MoveReqtoAnotherOwnedby(strNewUser, strName);

            SysUtlDA.UpdateProbtoAnotherUser(strNewUser, strName);
            SysUtlDA.UpdateProbwonedtoAnotherUser(strNewUser, strName);

            SysUtlDA.UpdateChgtoAnotherUser(strNewUser, strName);
            SysUtlDA.UpdateChgtoanthreqby(strNewUser, strName);
            SysUtlDA.UpdateChgapproveto(strNewUser, strName);
            SysUtlDA.UpdateChgapproveTempto(strNewUser, strName);

            SysUtlDA.MoveTemplettoAnotherOwnedby(strNewUser, strName);

            // Copies each of the removed user's request classes to the new user unless
            // SelctExistReqCls already finds it, which avoids duplicate membership rows. For
            // example, if the old user has classes A and B and the new user has B, only A is
            // inserted.
            DataSet dsReqClass = UserDA.SelctReqCls(strName);
            if (dsReqClass.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsReqClass.Tables[0].Rows)
                {
                    int intCount = UserDA.SelctExistReqCls(dr["sys_requestclass_id"].ToString(), strNewUser);
                    if (intCount <= 0)
                    {
                        UserDA.InsReqCls(dr["sys_requestclass_id"].ToString(), strNewUser);
                    }
                }
            }

            // Tasks, request types and comments are reassigned to the new user before the old
            // user's rows are cleared.
            UserDA.UpdateUserTask(strNewUser,strName);
            SysUtlDA.MoveReqtypetoanthUser(strNewUser, strName);
            SysUtlDA.MoveComttoanthUser(strNewUser, strName);
            
            // Cleanup matches the purge branch except that comment views are removed instead of
            // comments (comments were moved), and DeleteReqTypeTo runs as well.
            UserDA.DeleteUserStatusAccess(strName);
            UserDA.DeleteUserReqClass(strName);
            UserDA.DeleteUserReqType(strName);
            UserDA.DeleteReqTypeTo(strName);
            UserDA.DeleteUserGrp(strName);
            UserDA.DeleteUserSite(strName);
            UserDA.DeleteUserUnAval(strName);
            UserDA.DeleteUserWhiteBoard(strName);

            UserDA.DeleteUserCommentsViewed(strName);
            UserDA.DeleteUserCallback(strName);
            UserDA.DeleteUserCab(strName);
            UserDA.DeleteUserQAMenu(strName);
            UserDA.DeleteUserLogin(strName);
            UserDA.DeleteUserReportAllow(strName);
            UserDA.DeleteUserChangeApprovalTemplate(strName);
            UserDA.DeleteUserSuspend(strName);
            UserDA.DeleteUser(strName);


            lbDelMSG.Visible = false;
            lbDelMSG1.Visible = false;
            rbnPruge.Visible = false;
            rbnAnalassign.Visible = false;
            ddAnalyst.Visible = false;
            btnDel.Visible = false;
            btnRmvDel.Visible = false;
            lblMvmsg.Visible = true;
            btnClose.ToolTip = "Close";
            lblMvmsg.Text = "Successfully moved all " + Application["appuserterm"] + " " + HttpUtility.HtmlEncode(strName) + " records to " + HttpUtility.HtmlEncode(strNewUser) +" and deleted " + Application["appuserterm"] + " " + HttpUtility.HtmlEncode(strName);
            #endregion
        }


        // Runs whatever branch was taken, so the grid always reflects any deletion made above.
        UpdateList();
    }


    /// <summary>
    /// A radio handler that makes the two options exclusive by clearing the other one. It swaps the
    /// delete button for the confirm button and hides the user dropdown, since purge needs no
    /// target.
    /// </summary>
    protected void checked_pruge(object sender, System.EventArgs e)
    {
        btnDel.Style["visibility"] = "visible";
        rbnAnalassign.Checked = false;
        btnRmvDel.Visible = true;
        btnDel.Visible = false;
        ddAnalyst.Visible = false;
    }

    /// <summary>
    /// Fills ddAnalyst with every user except the one being deleted, comparing names
    /// case-insensitively, and selects the first entry so btnRmvDel_Click has a target. If no other
    /// user exists, nothing is selected.
    /// </summary>
    protected void checked_analystchange(object sender, System.EventArgs e)
    {
        btnDel.Style["visibility"] = "visible";
        rbnPruge.Checked = false;
        ddAnalyst.Visible = true;
        btnRmvDel.Visible = true;
        btnDel.Visible = false;
        Infragistics.Web.UI.ListControls.DropDownItem ddi;
        DataSet ds = SysUtlDA.SelectUser();
        if (ds.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                if (string.Equals(dr["sys_username"].ToString(), textNameH.Text, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                ddi = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_username"].ToString(), dr["sys_username"].ToString());
                ddAnalyst.Items.Add(ddi);
            }
            if (ddAnalyst.Items.Count > 0)
            {
                ddAnalyst.SelectedItemIndex = 0;
            }
        }
    }

    /// <summary>
    /// Keeps the confirm button showing after the target user changes, because Page_Load has just
    /// hidden it by default.
    /// </summary>
    protected void ddAnalyst_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        btnRmvDel.Visible = true;
        btnDel.Visible = false;
        lbDelMSG.Visible = false;
    }
    /// <summary>
    /// Removes a request's child rows before the request itself. Actions follow their dependencies,
    /// and comments follow their viewed rows. UpdReqDep is an update rather than a delete. Only
    /// DelReq's result is returned, and the callers ignore it.
    /// </summary>
    private bool PurgeReq(string strReqId)
    {
        RequestDA.RemvReqLinks(strReqId);
        RequestDA.RemvReqCost(strReqId);
        SysUtlDA.DelReqAudit(strReqId);
        SysUtlDA.DelReqActionDep(strReqId);
        SysUtlDA.DelReqAction(strReqId);
        SysUtlDA.DelReqCallback(strReqId);
        SysUtlDA.DelReqCommentsViewed(strReqId);
        SysUtlDA.DelReqCommentsViewedEUser(strReqId);
        SysUtlDA.DelReqComments(strReqId);
        SysUtlDA.DelReqSuspend(strReqId);
        SysUtlDA.DelReqSurvey(strReqId);
        SysUtlDA.UpdReqDep(strReqId);
        SysUtlDA.DelReqAttach(strReqId);
        return SysUtlDA.DelReq(strReqId);

    }

    /// <summary>
    /// Same order for a problem: links, affected assets and services, costs and its own child rows,
    /// then the problem row, whose result is returned.
    /// </summary>
    private bool PurgeProblem(string strProblemId)
    {
        ProblemDA.RemvProblemLinks(strProblemId);
        ProblemDA.RemvAssetsAffected(strProblemId);
        ProblemDA.RemvITServiceAffected(strProblemId);
        ProblemDA.RemvProblemCost(strProblemId);
        SysUtlDA.DelProblemAudit(strProblemId);
        SysUtlDA.DelProblemActionDep(strProblemId);
        SysUtlDA.DelProblemAction(strProblemId);
        SysUtlDA.DelProblemCallback(strProblemId);
        SysUtlDA.DelProblemCommentsViewed(strProblemId);
        SysUtlDA.DelProblemCommentsViewedEUser(strProblemId);
        SysUtlDA.DelProblemComments(strProblemId);
        SysUtlDA.DelProblemSuspend(strProblemId);
        SysUtlDA.DelProblemAttach(strProblemId);
        return SysUtlDA.DelProblem(strProblemId);
    }

    /// <summary>
    /// Same order for a change, with its approvals also removed before the change row.
    /// </summary>
    private bool PurgeChg(string strChgId)
    {
        ChangeDA.RemvChgLinks(strChgId);
        ChangeDA.RemvAssetsAffected(strChgId);
        ChangeDA.RemvITServiceAffected(strChgId);
        ChangeDA.RemvChgCost(strChgId);
        ChangeDA.RemvChgApproval(strChgId);
        SysUtlDA.DelChgAudit(strChgId);
        SysUtlDA.DelChgActionDep(strChgId);
        SysUtlDA.DelChgAction(strChgId);
        SysUtlDA.DelChgCallback(strChgId);
        SysUtlDA.DelChgCommentsViewed(strChgId);
        SysUtlDA.DelChgCommentsViewedEUser(strChgId);
        SysUtlDA.DelChgComments(strChgId);
        SysUtlDA.DelChgAttach(strChgId);
        return SysUtlDA.DelChg(strChgId);
    }

    /// <summary>
    /// A task has no child rows handled here, so it is a single delete whose result is passed
    /// through.
    /// </summary>
    private bool PurgeTask(string strTaskId)
    {
        return SysUtlDA.DelTask(strTaskId);
    }

    /// <summary>
    /// Removes the viewed rows of one comment, so the comment can then be deleted.
    /// </summary>
    private bool PurgecommtViewed(string strComtId)
    {
        return SysUtlDA.DelComtViewed(strComtId);
    }

    /// <summary>
    /// The row button's CommandArgument holds the user name. It is stored in textNameH so that
    /// btnUpdateReqTypes_Click saves skills for the same user.
    /// </summary>
    protected void btnEditSkillsPre_Clicked(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        ImageButton btn = (ImageButton)sender;
        string strUser = btn.CommandArgument;
        textNameH.Text = strUser;
        DispTree(strUser);
    }

    /// <summary>
    /// Loads the user's skill paths into htTypeClass before the tree is built, because every node's
    /// check state is decided from it. Hashtable.Add throws if the query returns the same path
    /// twice.
    /// </summary>
    private void DispTree(string strUser)
    {
        DataSet ds = UserDA.GetAnalSkills(strUser);
        htTypeClass = new Hashtable();
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            htTypeClass.Add(dr[1].ToString(), dr[1].ToString());
        }

        LoadClassTypesTree();
        dialogRequestTypes.Header.CaptionText = "Select Skills for " + strUser;
        dialogRequestTypes.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    /// <summary>
    /// Root nodes come from GetRequestTypeNodes(""), and each root is filled recursively with
    /// LoadSubTree.
    /// </summary>
    private void LoadClassTypesTree()
    {
        treeRequestTypes.Nodes.Clear();
        DataSet ds = LibReqClassBR.GetRequestTypeNodes("");
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            Infragistics.Web.UI.NavigationControls.DataTreeNode nd = new Infragistics.Web.UI.NavigationControls.DataTreeNode();
            nd.Text = dr[0].ToString();
            treeRequestTypes.Nodes.Add(nd);
            LoadSubTree(nd.Text, nd, false);
        }
    }

    /// <summary>
    /// Builds the children of one node and returns its state: 0 none selected, 1 partly selected, 2
    /// all selected. Node values are full paths, and a child's text drops the parent path plus one
    /// separator; for example, parent "Hardware" and value "Hardware/Printer" give the text
    /// "Printer".
    /// </summary>
    private int LoadSubTree(string strParent, Infragistics.Web.UI.NavigationControls.DataTreeNode pNode, bool bParentSel)
    {
        int intChildState = 1; //0 - All children are NOT selected, 1 - partial children selected, 2 - all children selected
        bool bAllNotChecked = false; //if all children are not checked
        bool bAllChecked = false; //if all children are checked
        bool bPartialChecked = false; //if there are partial children checked

        // When the full path is a saved skill, the flag is passed down, so every descendant is
        // shown checked too.
        if (htTypeClass.ContainsKey(strParent))
        {
            bParentSel = true;
        }

        DataSet ds = LibReqClassBR.GetRequestTypeNodes(strParent);
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            Infragistics.Web.UI.NavigationControls.DataTreeNode nd = new Infragistics.Web.UI.NavigationControls.DataTreeNode();
            string strNodeValue = dr[0].ToString();
            nd.Text = strNodeValue.Substring(strParent.Length + 1);
            pNode.Nodes.Add(nd);
            // The child's full path is passed down, not its short text, so lookups and deeper
            // prefixes stay complete.
            int nState = LoadSubTree(strNodeValue, nd, bParentSel);
            if (nState == 0)
                bAllNotChecked = true;
            else if (nState == 1)
                bPartialChecked = true;
            else
                bAllChecked = true;
        }

        // A selected parent is checked whatever its children report.
        if (bParentSel)
        {
            intChildState = 2;
            pNode.CheckState = Infragistics.Web.UI.CheckBoxState.Checked;
        }
        else
        {
            // Children that are all unchecked give 0, and children that are all checked give 2.
            // For example, child states {2, 0} or any 1 give Partial.
            if ((bAllNotChecked == true) && (bAllChecked == false) && (bPartialChecked == false))
            {
                intChildState = 0;
                pNode.CheckState = Infragistics.Web.UI.CheckBoxState.Unchecked;
            }
            else if ((bAllNotChecked == false) && (bAllChecked == true) && (bPartialChecked == false))
            {
                intChildState = 2;
                pNode.CheckState = Infragistics.Web.UI.CheckBoxState.Checked;
            }
            else if ((bAllNotChecked == false) && (bAllChecked == false) && (bPartialChecked == false))
            {
                // No flag was set, so this node has no children. A leaf is checked only when
                // htTypeClass contains its display text.
                if (htTypeClass.ContainsKey(pNode.Text))
                {
                    intChildState = 2;
                    pNode.CheckState = Infragistics.Web.UI.CheckBoxState.Checked;
                }
                else
                {
                    intChildState = 0;
                    pNode.CheckState = Infragistics.Web.UI.CheckBoxState.Unchecked;
                }
            }
            else
            {
                intChildState = 1;
                pNode.CheckState = Infragistics.Web.UI.CheckBoxState.Partial;
            }
        }

        return intChildState;
    }

    /// <summary>
    /// Deletes all of the user's skills first and then saves the tree as it now stands, so
    /// unchecked nodes drop out simply by not being saved again.
    /// </summary>
    protected void btnUpdateReqTypes_Click(object sender, ImageClickEventArgs e)
    {
        string strUser = textNameH.Text;
        UserDA.ClearUserSkills(strUser);
        foreach (Infragistics.Web.UI.NavigationControls.DataTreeNode nd in treeRequestTypes.Nodes)
        {
            CheckSubTree(nd, strUser, "");
        }
        dialogRequestTypes.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }

    /// <summary>
    /// A checked node is saved as one skill at its full path, and its children are not visited. A
    /// partly checked node recurses with its path as the prefix, and an unchecked node saves
    /// nothing. For example, "Hardware" partly checked with "Printer" checked saves
    /// "Hardware/Printer". LoadSubTree later shows a saved parent's children as checked.
    /// </summary>
    private void CheckSubTree(Infragistics.Web.UI.NavigationControls.DataTreeNode pNode, string strUser, string strPrefix)
    {
        string strNodePrefix = strPrefix;
        if (strNodePrefix != "")
        {
            strNodePrefix += "/";
        }
        if (pNode.CheckState == Infragistics.Web.UI.CheckBoxState.Unchecked)
        {

        }
        else if (pNode.CheckState == Infragistics.Web.UI.CheckBoxState.Partial)
        {
            foreach (Infragistics.Web.UI.NavigationControls.DataTreeNode nd in pNode.Nodes)
            {
                CheckSubTree(nd, strUser, strNodePrefix + pNode.Text);
            }
        }
        else if (pNode.CheckState == Infragistics.Web.UI.CheckBoxState.Checked)
        {
            UserDA.AddUserSkills(strNodePrefix + pNode.Text, strUser);
        }
    }

    /// <summary>
    /// Stores the user name and opens the request class dialog. While the dialog stays open,
    /// Page_Load rebuilds the same grid on each postback.
    /// </summary>
    protected void btnEditReqClassPre_Clicked(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        ImageButton btn = (ImageButton)sender;
        string strUser = btn.CommandArgument;
        textNameH.Text = strUser;
        InitReqClassList(strUser);
        dialogSelReqClass.Header.CaptionText = "Select " + Application["apprequestterm"] + " Class for " + strUser;
        dialogSelReqClass.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    /// <summary>
    /// Same as the class editor, but for the user's sites.
    /// </summary>
    protected void btnEditSitePre_Clicked(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        ImageButton btn = (ImageButton)sender;
        string strUser = btn.CommandArgument;
        textNameH.Text = strUser;
        InitSiteList(strUser);
        dialogSelSite.Header.CaptionText = "Select " + Application["appsiteterm"] + " for " + strUser;
        dialogSelSite.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    protected void btnEditSettingsPre_Clicked(object sender, System.Web.UI.ImageClickEventArgs e)
    {
    }

    /// <summary>
    /// Nothing is rebuilt when no user has been selected. The user's site ids are loaded before
    /// binding so each checkbox can read its state. The appcompanylevel setting, when "true",
    /// chooses the grid with a company column; the other grid is hidden.
    /// </summary>
    private void InitSiteList(string strUser)
    {
        if (strUser == "")
        {
            return;
        }

        htComSite = new Hashtable();
        DataSet dsUser = UserDA.GetUserSites(strUser);
        if (dsUser != null && dsUser.Tables.Count > 0)
        {
            foreach (DataRow dr in dsUser.Tables[0].Rows)
            {
                // Hashtable.Add throws if the same site id comes back twice for the user.
                htComSite.Add(dr["sys_siteid"].ToString(), "true");
            }
        }

        DataSet ds = UserDA.GetComSites("");
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            dgSiteList.ClearDataSource();
            CreateSiteColumns(strUser, dgSiteList);
            dgSiteList.Visible = true;
            dgSiteListWithoutCom.Visible = false;
            dgSiteList.DataSource = ds;
            dgSiteList.DataBind();
        }
        else
        {
            dgSiteListWithoutCom.ClearDataSource();
            CreateSiteColumns(strUser, dgSiteListWithoutCom);
            dgSiteList.Visible = false;
            dgSiteListWithoutCom.Visible = true;
            dgSiteListWithoutCom.DataSource = ds;
            dgSiteListWithoutCom.DataBind();
        }
    }

    /// <summary>
    /// Nothing is rebuilt for an empty name. Otherwise it loads the user's class ids into
    /// htUserClass, then binds the full class list with a checkbox column.
    /// </summary>
    private void InitReqClassList(string strName)
    {
        if (strName == "")
        {
            return;
        }
        htUserClass = new Hashtable();
        DataSet dsUser = UserDA.GetUserReqClass(strName);
        if (dsUser != null && dsUser.Tables.Count > 0)
        {
            foreach (DataRow dr in dsUser.Tables[0].Rows)
            {
                htUserClass.Add(dr["sys_requestclass_id"].ToString(), "true");
            }
        }

        DataSet ds = LibReqClassBR.GetReqClassList();
        CreateClassColumns(strName);
        dgReqClass.DataSource = ds;
        dgReqClass.DataBind();
    }

    /// <summary>
    /// Adds the "Members" template column only once. Each call replaces its template with one bound
    /// to the current user, so the checkboxes write to the right user.
    /// </summary>
    private void CreateClassColumns(string strName)
    {
        Infragistics.Web.UI.GridControls.TemplateDataField tmplCol = (Infragistics.Web.UI.GridControls.TemplateDataField)dgReqClass.Columns["Members"];
        if (tmplCol == null)
        {
            Infragistics.Web.UI.GridControls.TemplateDataField tmplColsec = new Infragistics.Web.UI.GridControls.TemplateDataField();
            tmplColsec.Key = "Members";
            tmplColsec.Header.Text = "";
            dgReqClass.Columns.Add(tmplColsec);
        }
        Infragistics.Web.UI.GridControls.TemplateDataField tmplCol1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dgReqClass.Columns["Members"];
        tmplCol1.ItemTemplate = new CheckReqClassTemplate(this, strName);
        tmplCol1.Width = new Unit("40%");
    }


    /// <summary>
    /// Same as CreateClassColumns for whichever site grid is shown, at 30% width.
    /// </summary>
    private void CreateSiteColumns(string strUser, Infragistics.Web.UI.GridControls.WebDataGrid dgSite)
    {
        Infragistics.Web.UI.GridControls.TemplateDataField tmplCol = (Infragistics.Web.UI.GridControls.TemplateDataField)dgSite.Columns["Members"];
        if (tmplCol == null)
        {
            Infragistics.Web.UI.GridControls.TemplateDataField tmplColsec = new Infragistics.Web.UI.GridControls.TemplateDataField();
            tmplColsec.Key = "Members";
            tmplColsec.Header.Text = "";
            dgSite.Columns.Add(tmplColsec);
        }
        Infragistics.Web.UI.GridControls.TemplateDataField tmplCol1 = (Infragistics.Web.UI.GridControls.TemplateDataField)dgSite.Columns["Members"];
        tmplCol1.ItemTemplate = new CheckSiteTemplate(this, strUser);
        tmplCol1.Width = new Unit("30%");
    }

    /// <summary>
    /// Builds one auto-posting checkbox per request class row. Its ID joins the user name and the
    /// class id, for example user "u1" and class "7" give "u17", so the control rebuilt on postback
    /// matches and its CheckedChanged event fires. Each change is written at once, with no separate
    /// save step.
    /// </summary>
    private class CheckReqClassTemplate : ITemplate
    {
        private Admin_UGAnalyst ParentPage;
        private string strUser;

        public CheckReqClassTemplate(Admin_UGAnalyst pPage, string strName)
        {
            ParentPage = pPage;
            strUser = strName;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            // Rows whose class id is empty get no checkbox.
            string strReqClass = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_requestclass_id"].ToString();
            if (strReqClass != "")
            {
                CheckBox cb = new CheckBox();
                cb.Checked = IsEnable(strReqClass);
                cb.ID = strUser + strReqClass;
                cb.AutoPostBack = true;
                cb.Attributes.Add("ReqClass", strReqClass);
                cb.CheckedChanged += new EventHandler(this.CheckBtn_CheckedChanged);
                container.Controls.Add(cb);
            }
        }

        private bool IsEnable(string strReqClass)
        {
            // Returns true only when the class id maps to "true"; a missing id counts as not
            // assigned.
            if (ParentPage.htUserClass[strReqClass] != null && ParentPage.htUserClass[strReqClass].ToString() == "true") return true;
            else return false;
        }

        /// <summary>
        /// Adds or removes the class for the user at once, based on the box's new state; the class
        /// id comes from the attribute set when the box was created.
        /// </summary>
        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = (CheckBox)sender;
            string strReqClass = cb.Attributes["ReqClass"].ToString();
            if (cb.Checked == true)
            {
                UserDA.AddReqClass2User(strUser, strReqClass);
            }
            else
            {
                UserDA.RmvReqClassFrmUser(strUser, strReqClass);
            }
        }

    }

    /// <summary>
    /// Mirrors CheckReqClassTemplate for sites, reading htComSite and storing the site id in a
    /// "SiteId" attribute.
    /// </summary>
    private class CheckSiteTemplate : ITemplate
    {
        private Admin_UGAnalyst ParentPage;
        private string strUser;

        public CheckSiteTemplate(Admin_UGAnalyst pPage, string strName)
        {
            ParentPage = pPage;
            strUser = strName;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            string strSiteId = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_siteid"].ToString();
            if (strSiteId != "")
            {
                CheckBox cb = new CheckBox();
                cb.Checked = IsEnable(strSiteId);
                cb.ID = strUser + strSiteId;
                cb.AutoPostBack = true;
                cb.Attributes.Add("SiteId", strSiteId);
                cb.CheckedChanged += new EventHandler(this.CheckBtn_CheckedChanged);
                container.Controls.Add(cb);
            }
        }

        /// <summary>
        /// Returns true only for site ids marked "true" in htComSite.
        /// </summary>
        private bool IsEnable(string strSiteId)
        {
            if (ParentPage.htComSite[strSiteId] != null && ParentPage.htComSite[strSiteId].ToString() == "true") return true;
            else return false;
        }

        /// <summary>
        /// Assigns or removes the site for the user at once when the box changes.
        /// </summary>
        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = (CheckBox)sender;
            string strSiteId = cb.Attributes["SiteId"].ToString();
            if (cb.Checked == true)
            {
                UserDA.AddSite2User(strUser, strSiteId);
            }
            else
            {
                UserDA.RmvSiteFrmUser(strUser, strSiteId);
            }
        }
    }

    /// <summary>
    /// Checks that both entries match, then checks the minimum length when appminuserpwdlength is
    /// numeric; a non-numeric setting skips the length check. For example, a minimum of "8" rejects
    /// a 6-character password. On any failure the dialog stays open with its message; otherwise the
    /// password of the user in textNameH is updated and the dialog closes.
    /// </summary>
    protected void btnSavePass_Click(object sender, ImageClickEventArgs e)
    {
        lbPassMsg.Text = "";
        if (textPass.Text != textRePass.Text)
        {
            lbPassMsg.Text = "Passwords don't match.";
            return;
        }

        if (LayUtil.IsNumeric(Application["appminuserpwdlength"].ToString()))
        {
            int intPasslen = int.Parse(Application["appminuserpwdlength"].ToString());
            if (textPass.Text.Length < intPasslen)
            {
                lbPassMsg.Text = "You must specify a new password with at least " + Application["appminuserpwdlength"] + " characters";
                return;
            }
        }
        UserDA.UpdUserPass(textNameH.Text, textPass.Text);
        dialogSetPass.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }

    /// <summary>
    /// Builds a row's edit link by appending the user name as the sys_username value in
    /// UserInfo.aspx.
    /// </summary>
    public string GetUserUrl(object obj)
    {
        return "UserInfo.aspx?sys_username=" + obj.ToString();
    }
}
