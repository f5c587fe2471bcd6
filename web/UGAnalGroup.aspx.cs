/*
 * Manages user groups from an admin page: the group grid is reloaded from UserDA on every request,
 * and dialogs let an admin edit a group's settings, members, sites and skill tree. The group being
 * worked on is carried between postbacks in the hidden text box textNameH. Each edit handler sets
 * it before opening its dialog, and Page_Load reads it to rebuild the user or site checkbox grid
 * while that dialog is visible. Saving goes through btnUpdate_Click, which picks Add or Update
 * from the textOP box. A rename inserts a new group row, rewrites the name in many referencing
 * tables with parameterized SQL, and then deletes the old row. Skills are shown as a tree whose
 * check states are worked out bottom-up from the stored paths, and that same tree is walked to
 * write the paths back.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI;
using ImageButton = System.Web.UI.WebControls.ImageButton;

public partial class Admin_UGAnalGroup : System.Web.UI.Page
{
    /// <summary>
    /// Holds the group list loaded by UpdateList. UpdatePage reads it right afterwards to refill
    /// the mail-group drop-down, so UpdateList must run before that read.
    /// </summary>
    public DataSet ds;
    /// <summary>
    /// Lower-cased user names that belong to the current group, each mapped to the string "true".
    /// InitUserList rebuilds it, and CheckTemplate reads it while the user grid binds, so it must
    /// be filled before DataBind.
    /// </summary>
    private System.Collections.Hashtable htROUser;
    /// <summary>
    /// Per-user lookup read by CheckDefGrpTemplate, which checks a box only when the stored value
    /// equals that template's group name. InitUserList recreates it on each call.
    /// </summary>
    private System.Collections.Hashtable htUseDefGrp;
    /// <summary>
    /// Site ids linked to the current group, each mapped to "true". InitSiteList refills it before
    /// binding, and CheckSiteTemplate reads it to set each box's starting state.
    /// </summary>
    private System.Collections.Hashtable htSite;
    /// <summary>
    /// Skill paths already assigned to the group being edited, each path used as both key and
    /// value. DispTree fills it, and LoadSubTree tests membership in it while building the tree.
    /// </summary>
    private System.Collections.Hashtable htTypeClass;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs first, so the admin login check happens before any data is read or written on this
        // request.
        LayUtil.CheckLoginAdmin(Session, Response);
        // The main grid is rebound on every request, postbacks included, so the buttons in its
        // rows are recreated and can raise their click events, and the list shows the latest saved
        // state.
        UpdateList();

        // Captions, drop-down items and hidden dialog states are set only on the first request.
        // The controls keep them across postbacks, and running this again would add duplicate
        // drop-down items.
        if (!IsPostBack)
            InitMyCtrl();

        // The dynamic checkbox templates must be recreated on each postback while the user dialog
        // is open, or their CheckedChanged events cannot fire. textNameH supplies the group that
        // was chosen when the dialog was opened.
        if (dialogSelUser.WindowState != Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden)
            InitUserList(textNameH.Text);

        // Same reason as for the user dialog: the site checkboxes are rebuilt so that their change
        // events reach CheckSiteTemplate for the group held in textNameH.
        if (dialogSelSite.WindowState != Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden)
            InitSiteList(textNameH.Text);

        // Reset on every request because btnDel_Click may have replaced this caption with the
        // cannot-be-deleted text on an earlier postback.
        this.dialogDelConfirm.Header.CaptionText = "Please Confirm";
    }

    /// <summary>
    /// Labels columns, captions and fields from application-level terms such as
    /// Application["appuserterm"], hides every dialog, and fills the two mail drop-downs. It is
    /// called only on the first request.
    /// </summary>
    private void InitMyCtrl()
    {
        dgUserList.Columns[0].Header.Text = Application["appuserterm"].ToString();
        dgSiteList.Columns[0].Header.Text = Application["appcompanyterm"].ToString();
        dgSiteList.Columns[1].Header.Text = Application["appsiteterm"].ToString();
        dgSiteListWithoutCom.Columns[0].Header.Text = Application["appsiteterm"].ToString();
        dialogSelUser.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        this.dialogSelUser.Header.CaptionText = "Select " + Application["appuserterm"];

        dialogRequestTypes.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogSelSite.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        this.dialogSelSite.Header.CaptionText = "Select " + Application["appsiteterm"];

        lbTTL.Text = "Manage " + Application["appuserterm"] + " Group";
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        this.dialogInfo.Header.CaptionText = "Edit " + Application["appuserterm"] + " Group";
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        // Column indexes 0, 2 and 3 are tied to the grid's column order in the markup, so
        // reordering the columns there means changing these indexes.
        dg.Columns[0].Header.Text = Application["appuserterm"] + " Group";
        dg.Columns[2].Header.Text = Application["appuserterm"].ToString();
        dg.Columns[3].Header.Text = Application["appsiteterm"].ToString();

        lbName.Text = Application["appuserterm"] + " Group";
        lbResNotfGrp.Text= "Mail " + Application["appsiteterm"] + " Group When Over " + Application["apprequestterm"] + "s Assigned";
        lbMailGrp.Text = "Mail " + Application["appuserterm"] + " Group";
        // The "(None)" entry carries an empty value. Add and Update store DBNull for it instead of
        // a group name.
        DropDownItem li = new DropDownItem("(None)", "");
        ddMailGrp.Items.Add(li);
        // A local DataSet shadows the ds field here, so this load does not affect the list that
        // UpdateList keeps.
        DataSet ds = UserDA.GetAnaGroup();
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Each existing group name serves as both the text and the value, so the value
                // saved later is the group name itself.
                li = new DropDownItem(dr["sys_analgroup"].ToString(), dr["sys_analgroup"].ToString());
                ddMailGrp.Items.Add(li);
            }
        }
        ddMailGrp.SelectedValue = "";

        lbMailGrpEvry.Text = "Mail " + Application["appuserterm"] + " Group Every";
        // Frequency choices are "(None)" with value "0", then values 1 to 31; for example, the
        // item "7 Days" has value "7". The selected value is written as-is to
        // sys_requestsovernotifyfreq.
        li = new DropDownItem("(None)", "0");
        ddMailGrpEvry.Items.Add(li);
        for (int i = 1; i < 32; i++)
        {
            li = new DropDownItem(i.ToString() + " Days", i.ToString());
            ddMailGrpEvry.Items.Add(li);
        }
        ddMailGrpEvry.SelectedValue = "0";

        lbAAISite.Text= "Allow Assign To Irrespective Of " + Application["appsiteterm"];

        LayUtil.SetFont(this.form1, Application);
    }

    /// <summary>
    /// Clears the main grid and rebinds it from UserDA.GetAnaGroup, keeping the result in the ds
    /// field. If no DataSet or no table comes back, the grid is left empty and ds keeps that
    /// result.
    /// </summary>
    private void UpdateList()
    {
        dg.ClearDataSource();
        ds = UserDA.GetAnaGroup();
        if (ds != null && ds.Tables.Count > 0)
        {
            dg.DataSource = ds;
            dg.DataBind();
        }
    }

    /// <summary>
    /// The same row handler is attached to all four grids during OnInit, so it is in place before
    /// any rows are created by binding.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        dg.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        dgSiteList.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        dgSiteListWithoutCom.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        dgUserList.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }

    /// <summary>
    /// Runs for each row created in any of the four grids and reapplies the form font through
    /// LayUtil.SetFont.
    /// </summary>
    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, Application);
    }

    /// <summary>
    /// Loads one group's settings into the edit dialog. The link button's CommandArgument carries
    /// the group name, which is kept in textNameH as the old name so that a later save can tell
    /// whether the group was renamed.
    /// </summary>
    protected void btnEditPre_Clicked(object sender, EventArgs e)
    {
        lbMSG.Text = "";

        LinkButton b = (LinkButton)sender;
        String strName = b.CommandArgument;
        textNameH.Text = strName;
        DataSet ds = UserDA.GetAnaGroupInfo(strName);
        // If the group row is not found, no field is filled and the dialog is not opened.
        if (ds != null && ds.Tables.Count != 0 && ds.Tables[0].Rows.Count != 0)
        {
            DataRow dr = ds.Tables[0].Rows[0];

            textName.Text = strName;
            textEsc1.Text = dr["sys_escalate1email"].ToString();
            textEsc2.Text = dr["sys_escalate2email"].ToString();
            textEsc3.Text = dr["sys_escalate3email"].ToString();
            textRes.Text = dr["sys_resolveemail"].ToString();
            textReqOver.Text = dr["sys_requestsover"].ToString();
            ddMailGrp.SelectedValue = dr["sys_requestsovernotifygroup"].ToString();
            // A stored value of "0" is treated as no group and mapped to the "(None)" item, whose
            // value is empty.
            if (ddMailGrp.SelectedValue == "0")
                ddMailGrp.SelectedValue = "";
            ddMailGrpEvry.SelectedValue = dr["sys_requestsovernotifyfreq"].ToString();

            // Both flag columns count as set only when their text is exactly "1"; any other value,
            // including NULL, clears the checkbox.
            if (dr["sys_crosssiteassignto"].ToString() == "1")
            {
                chkAAISite.Checked = true;
            }
            else
            {
                chkAAISite.Checked = false;
            }

            if (dr["sys_blockgroupemail"].ToString() == "1")
            {
                chkBlkEmail.Checked = true;
            }
            else
            {
                chkBlkEmail.Checked = false;
            }

            // Setting textOP to "Update" sends the next save down the Update branch of
            // btnUpdate_Click.
            textOP.Text = "Update";
            this.dialogInfo.Header.CaptionText = "Edit " + Application["appuserterm"] + " Group";
            dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        }
    }

    /// <summary>
    /// Saves the edit dialog. An empty name is rejected. For "Add" the name must not already exist,
    /// and for "Update" the duplicate check runs only when the name changed. On success textNameH
    /// takes the new name and UpdatePage closes the dialog. On any failure the method returns early
    /// with lbMSG set and the dialog left open.
    /// </summary>
    protected void btnUpdate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (textName.Text == "")
            lbMSG.Text = "Group Name cannot be empty";
        else
        {
            string strOP = textOP.Text;
            string strOldName = textNameH.Text;
            string strNewName = textName.Text;

            // textOP holds "Add" or "Update". Any other value skips both branches and still stores
            // the name and refreshes the page.
            if (strOP == "Add")
            {
                if (UserDA.CheckExistAnaGrp(textName.Text) == true)
                {
                    lbMSG.Text = "'" + textName.Text + "' already exists.";
                    return;
                }
                else if (Add() == false)
                {
                    lbMSG.Text = "Failed to add.";
                    return;
                }
            }
            else if (strOP == "Update")
            {
                if (strOldName != textName.Text)
                {
                    if (UserDA.CheckExistAnaGrp(strNewName) == true)
                    {
                        lbMSG.Text = "'" + strNewName + "' already exists.";
                        return;
                    }
                }
                if (Update() == false)
                {
                    lbMSG.Text = "Failed to update.";
                    return;
                }
            }
            // Keeps textNameH pointing at the saved name, so later dialogs for this group use the
            // current name.
            textNameH.Text = strNewName;
            UpdatePage();
        }
    }

    /// <summary>
    /// Takes one of two paths depending on whether the name changed. A rename inserts a new group
    /// row through Add using the dialog's values, moves every reference from the old name to the
    /// new one in the tables below, then deletes the old row, and returns true without checking
    /// each command's result. With no rename, a single UPDATE writes the dialog values to the
    /// existing row and returns its result.
    /// </summary>
    private bool Update()
    {
        string strOldName = textNameH.Text;
        string strNewName = textName.Text;

        // A blank or non-numeric threshold becomes 0. For example, "12" gives 12 and "abc" gives
        // 0.
        int iReqOvr = 0;
        if (textReqOver.Text != "") {
            if (LayUtil.IsNumeric(textReqOver.Text)) {
                iReqOvr = int.Parse(textReqOver.Text);
            }
        }

        if (strOldName != textName.Text)
        {
            if (UserDA.CheckExistAnaGrp(textName.Text) == true)
            {
                lbMSG.Text = "'" + textName.Text + "' already exists.";
                return false;
            }
            else if (Add() == false)
            {
                lbMSG.Text = "Failed to update.";
                return false;
            }

            System.Data.SqlClient.SqlCommand dCmdUG = new System.Data.SqlClient.SqlCommand();

            // Each block below follows the same pattern, UPDATE table SET column=@newGrp WHERE
            // column=@oldGrp. The names are passed as parameters, so no name text is put into the
            // SQL string.
            dCmdUG.CommandText = "UPDATE [user] SET sys_requestsovernotifygroup=@newGrp WHERE sys_requestsovernotifygroup=@oldGrp";
            System.Data.SqlClient.SqlParameter dParamGrpUG = new System.Data.SqlClient.SqlParameter();
            dParamGrpUG.ParameterName = "@newGrp";
            dParamGrpUG.Direction = ParameterDirection.Input;
            dParamGrpUG.Value = strNewName;
            dCmdUG.Parameters.Add(dParamGrpUG);

            dParamGrpUG = new System.Data.SqlClient.SqlParameter();
            dParamGrpUG.ParameterName = "@oldGrp";
            dParamGrpUG.Direction = ParameterDirection.Input;
            dParamGrpUG.Value = strOldName;
            dCmdUG.Parameters.Add(dParamGrpUG);

            LayUtilDA.RunSqlCmd(dCmdUG);


            // Moves the group-to-site links onto the new name, so the site dialog still shows the
            // same sites after a rename.
            System.Data.SqlClient.SqlCommand dCmdSite = new System.Data.SqlClient.SqlCommand();

            dCmdSite.CommandText = "UPDATE [analgroupsite] SET sys_analgroup=@newGrp WHERE sys_analgroup=@oldGrp";

            System.Data.SqlClient.SqlParameter sqlParam = new System.Data.SqlClient.SqlParameter();
            sqlParam.ParameterName = "@newGrp";
            sqlParam.Direction = ParameterDirection.Input;
            sqlParam.Value = strNewName;
            dCmdSite.Parameters.Add(sqlParam);

            sqlParam = new System.Data.SqlClient.SqlParameter();
            sqlParam.ParameterName = "@oldGrp";
            sqlParam.Direction = ParameterDirection.Input;
            sqlParam.Value = strOldName;
            dCmdSite.Parameters.Add(sqlParam);

            LayUtilDA.RunSqlCmd(dCmdSite);


            // Other groups that name this group as their notify target are repointed, so their
            // mail-group choice keeps matching an existing group.
            System.Data.SqlClient.SqlCommand dCmdAG = new System.Data.SqlClient.SqlCommand();

            dCmdAG.CommandText = "UPDATE [analgroup] SET sys_requestsovernotifygroup=@newGrp WHERE sys_requestsovernotifygroup=@oldGrp";
            System.Data.SqlClient.SqlParameter dParamGrpAG = new System.Data.SqlClient.SqlParameter();
            dParamGrpAG.ParameterName = "@newGrp";
            dParamGrpAG.Direction = ParameterDirection.Input;
            dParamGrpAG.Value = strNewName;
            dCmdAG.Parameters.Add(dParamGrpAG);

            dParamGrpAG = new System.Data.SqlClient.SqlParameter();
            dParamGrpAG.ParameterName = "@oldGrp";
            dParamGrpAG.Direction = ParameterDirection.Input;
            dParamGrpAG.Value = strOldName;
            dCmdAG.Parameters.Add(dParamGrpAG);

            LayUtilDA.RunSqlCmd(dCmdAG);


            System.Data.SqlClient.SqlCommand dCmd = new System.Data.SqlClient.SqlCommand();

            // Requests assigned to the group follow the rename; templates, problems and changes
            // get the same treatment below.
            dCmd.CommandText = "UPDATE [request] SET sys_assignedtoanalgroup=@newGrp WHERE sys_assignedtoanalgroup=@oldGrp";
            System.Data.SqlClient.SqlParameter dParamGrp = new System.Data.SqlClient.SqlParameter();
            dParamGrp.ParameterName = "@newGrp";
            dParamGrp.Direction = ParameterDirection.Input;
            dParamGrp.Value = strNewName;
            dCmd.Parameters.Add(dParamGrp);

            dParamGrp = new System.Data.SqlClient.SqlParameter();
            dParamGrp.ParameterName = "@oldGrp";
            dParamGrp.Direction = ParameterDirection.Input;
            dParamGrp.Value = strOldName;
            dCmd.Parameters.Add(dParamGrp);

            LayUtilDA.RunSqlCmd(dCmd);

            System.Data.SqlClient.SqlCommand dCmdUgrp = new System.Data.SqlClient.SqlCommand();
            // Member links are moved so the user dialog keeps showing the same members under the
            // new name.
            dCmdUgrp.CommandText = "UPDATE [useranalgroup] SET sys_analgroup=@newGrp WHERE sys_analgroup=@oldGrp";
            dParamGrp = new System.Data.SqlClient.SqlParameter();
            dParamGrp.ParameterName = "@newGrp";
            dParamGrp.Direction = ParameterDirection.Input;
            dParamGrp.Value = strNewName;
            dCmdUgrp.Parameters.Add(dParamGrp);

            dParamGrp = new System.Data.SqlClient.SqlParameter();
            dParamGrp.ParameterName = "@oldGrp";
            dParamGrp.Direction = ParameterDirection.Input;
            dParamGrp.Value = strOldName;
            dCmdUgrp.Parameters.Add(dParamGrp);

            LayUtilDA.RunSqlCmd(dCmdUgrp);

            System.Data.SqlClient.SqlCommand dCmdRtgrp = new System.Data.SqlClient.SqlCommand();
            // Skill links are moved so the skill tree for the renamed group loads with the same
            // paths checked.
            dCmdRtgrp.CommandText = "UPDATE [requesttypeanalgroup] SET sys_analgroup=@newGrp WHERE sys_analgroup=@oldGrp";
            dParamGrp = new System.Data.SqlClient.SqlParameter();
            dParamGrp.ParameterName = "@newGrp";
            dParamGrp.Direction = ParameterDirection.Input;
            dParamGrp.Value = strNewName;
            dCmdRtgrp.Parameters.Add(dParamGrp);

            dParamGrp = new System.Data.SqlClient.SqlParameter();
            dParamGrp.ParameterName = "@oldGrp";
            dParamGrp.Direction = ParameterDirection.Input;
            dParamGrp.Value = strOldName;
            dCmdRtgrp.Parameters.Add(dParamGrp);

            LayUtilDA.RunSqlCmd(dCmdRtgrp);

            System.Data.SqlClient.SqlCommand dCmdRtemp = new System.Data.SqlClient.SqlCommand();
            dCmdRtemp.CommandText = "UPDATE [requesttemplate] SET sys_assignedtoanalgroup=@newGrp WHERE sys_assignedtoanalgroup=@oldGrp";
            dParamGrp = new System.Data.SqlClient.SqlParameter();
            dParamGrp.ParameterName = "@newGrp";
            dParamGrp.Direction = ParameterDirection.Input;
            dParamGrp.Value = strNewName;
            dCmdRtemp.Parameters.Add(dParamGrp);

            dParamGrp = new System.Data.SqlClient.SqlParameter();
            dParamGrp.ParameterName = "@oldGrp";
            dParamGrp.Direction = ParameterDirection.Input;
            dParamGrp.Value = strOldName;
            dCmdRtemp.Parameters.Add(dParamGrp);

            LayUtilDA.RunSqlCmd(dCmdRtemp);    

            System.Data.SqlClient.SqlCommand dCmdProb = new System.Data.SqlClient.SqlCommand();
            dCmdProb.CommandText = "UPDATE [problem] SET sys_assignedtoanalgroup=@newGrp WHERE sys_assignedtoanalgroup=@oldGrp";
            dParamGrp = new System.Data.SqlClient.SqlParameter();
            dParamGrp.ParameterName = "@newGrp";
            dParamGrp.Direction = ParameterDirection.Input;
            dParamGrp.Value = strNewName;
            dCmdProb.Parameters.Add(dParamGrp);

            dParamGrp = new System.Data.SqlClient.SqlParameter();
            dParamGrp.ParameterName = "@oldGrp";
            dParamGrp.Direction = ParameterDirection.Input;
            dParamGrp.Value = strOldName;
            dCmdProb.Parameters.Add(dParamGrp);

            LayUtilDA.RunSqlCmd(dCmdProb);

            System.Data.SqlClient.SqlCommand dCmdChg = new System.Data.SqlClient.SqlCommand();
            dCmdChg.CommandText = "UPDATE [change] SET sys_assignedtoanalgroup=@newGrp WHERE sys_assignedtoanalgroup=@oldGrp";
            dParamGrp = new System.Data.SqlClient.SqlParameter();
            dParamGrp.ParameterName = "@newGrp";
            dParamGrp.Direction = ParameterDirection.Input;
            dParamGrp.Value = strNewName;
            dCmdChg.Parameters.Add(dParamGrp);

            dParamGrp = new System.Data.SqlClient.SqlParameter();
            dParamGrp.ParameterName = "@oldGrp";
            dParamGrp.Direction = ParameterDirection.Input;
            dParamGrp.Value = strOldName;
            dCmdChg.Parameters.Add(dParamGrp);

            LayUtilDA.RunSqlCmd(dCmdChg);

            System.Data.SqlClient.SqlCommand dCmdWBGrp = new System.Data.SqlClient.SqlCommand();
            // Whiteboard rows tied to the group are moved as well; btnDel_Click counts these among
            // the dependants.
            dCmdWBGrp.CommandText = "UPDATE [whiteboard] SET sys_analgroup=@newGrp WHERE sys_analgroup=@oldGrp";
            dParamGrp = new System.Data.SqlClient.SqlParameter();
            dParamGrp.ParameterName = "@newGrp";
            dParamGrp.Direction = ParameterDirection.Input;
            dParamGrp.Value = strNewName;
            dCmdWBGrp.Parameters.Add(dParamGrp);

            dParamGrp = new System.Data.SqlClient.SqlParameter();
            dParamGrp.ParameterName = "@oldGrp";
            dParamGrp.Direction = ParameterDirection.Input;
            dParamGrp.Value = strOldName;
            dCmdWBGrp.Parameters.Add(dParamGrp);

            LayUtilDA.RunSqlCmd(dCmdWBGrp);

            System.Data.SqlClient.SqlCommand dCmdBRA = new System.Data.SqlClient.SqlCommand();
            // Business-rule actions store field and value pairs, so only rows whose field is
            // sys_assignedtoanalgroup are touched. Both the value and its display text get the new
            // name.
            dCmdBRA.CommandText = "UPDATE businessruleaction SET sys_braction_value=@newGrp, sys_braction_value_text=@newGrp WHERE sys_braction_field='sys_assignedtoanalgroup' AND sys_braction_value=@oldGrp";
            dParamGrp = new System.Data.SqlClient.SqlParameter();
            dParamGrp.ParameterName = "@newGrp";
            dParamGrp.Direction = ParameterDirection.Input;
            dParamGrp.Value = strNewName;
            dCmdBRA.Parameters.Add(dParamGrp);

            dParamGrp = new System.Data.SqlClient.SqlParameter();
            dParamGrp.ParameterName = "@oldGrp";
            dParamGrp.Direction = ParameterDirection.Input;
            dParamGrp.Value = strOldName;
            dCmdBRA.Parameters.Add(dParamGrp);

            LayUtilDA.RunSqlCmd(dCmdBRA);

            System.Data.SqlClient.SqlCommand dCmdBRS = new System.Data.SqlClient.SqlCommand();
            // Business-rule selections are matched the same way, by field name plus old value;
            // this table has only a value column to rewrite.
            dCmdBRS.CommandText = "UPDATE businessrulesel SET sys_brsel_value=@newGrp WHERE sys_brsel_field='sys_assignedtoanalgroup' AND sys_brsel_value=@oldGrp";
            dParamGrp = new System.Data.SqlClient.SqlParameter();
            dParamGrp.ParameterName = "@newGrp";
            dParamGrp.Direction = ParameterDirection.Input;
            dParamGrp.Value = strNewName;
            dCmdBRS.Parameters.Add(dParamGrp);

            dParamGrp = new System.Data.SqlClient.SqlParameter();
            dParamGrp.ParameterName = "@oldGrp";
            dParamGrp.Direction = ParameterDirection.Input;
            dParamGrp.Value = strOldName;
            dCmdBRS.Parameters.Add(dParamGrp);

            LayUtilDA.RunSqlCmd(dCmdBRS);

            // The old group row is removed only after every reference shown above points to the
            // new name.
            UserDA.DeleteAnalGrp(strOldName);
        }
        else
        {
            System.Data.SqlClient.SqlCommand dCmdSite = new System.Data.SqlClient.SqlCommand();
            // On this path the name did not change, so strNewName also serves as the key in the
            // WHERE clause.
            dCmdSite.CommandText = "UPDATE analgroup SET sys_escalate1email=@sys_escalate1email, sys_escalate2email=@sys_escalate2email, sys_escalate3email=@sys_escalate3email ,sys_resolveemail=@sys_resolveemail, sys_requestsover=@sys_requestsover, sys_requestsovernotifygroup=@sys_requestsovernotifygroup, sys_requestsovernotifyfreq=@sys_requestsovernotifyfreq, sys_crosssiteassignto=@sys_crosssiteassignto, sys_blockgroupemail=@sys_blockgroupemail WHERE sys_analgroup=@sys_analgroup";

            System.Data.SqlClient.SqlParameter sqlParam = new System.Data.SqlClient.SqlParameter();
            sqlParam.ParameterName = "@sys_analgroup";
            sqlParam.Direction = ParameterDirection.Input;
            sqlParam.Value = strNewName;
            dCmdSite.Parameters.Add(sqlParam);

            sqlParam = new System.Data.SqlClient.SqlParameter();
            sqlParam.ParameterName = "@sys_escalate1email";
            sqlParam.Direction = ParameterDirection.Input;
            sqlParam.Value = textEsc1.Text;
            dCmdSite.Parameters.Add(sqlParam);

            sqlParam = new System.Data.SqlClient.SqlParameter();
            sqlParam.ParameterName = "@sys_escalate2email";
            sqlParam.Direction = ParameterDirection.Input;
            sqlParam.Value = textEsc2.Text;
            dCmdSite.Parameters.Add(sqlParam);

            sqlParam = new System.Data.SqlClient.SqlParameter();
            sqlParam.ParameterName = "@sys_escalate3email";
            sqlParam.Direction = ParameterDirection.Input;
            sqlParam.Value = textEsc3.Text;
            dCmdSite.Parameters.Add(sqlParam);

            sqlParam = new System.Data.SqlClient.SqlParameter();
            sqlParam.ParameterName = "@sys_resolveemail";
            sqlParam.Direction = ParameterDirection.Input;
            sqlParam.Value = textRes.Text;
            dCmdSite.Parameters.Add(sqlParam);

            sqlParam = new System.Data.SqlClient.SqlParameter();
            sqlParam.ParameterName = "@sys_requestsover";
            sqlParam.Direction = ParameterDirection.Input;
            sqlParam.Value = iReqOvr;
            dCmdSite.Parameters.Add(sqlParam);

            sqlParam = new System.Data.SqlClient.SqlParameter();
            sqlParam.ParameterName = "@sys_requestsovernotifygroup";
            sqlParam.Direction = ParameterDirection.Input;
            // A selection of "" or "0" is stored as SQL NULL rather than as a group name.
            if (ddMailGrp.SelectedValue == "" || ddMailGrp.SelectedValue == "0")
            {
                sqlParam.Value = System.DBNull.Value;
            }
            else
            {
                sqlParam.Value = ddMailGrp.SelectedValue;
            }        
            dCmdSite.Parameters.Add(sqlParam);

            sqlParam = new System.Data.SqlClient.SqlParameter();
            sqlParam.ParameterName = "@sys_requestsovernotifyfreq";
            sqlParam.Direction = ParameterDirection.Input;
            sqlParam.Value = ddMailGrpEvry.SelectedValue;
            dCmdSite.Parameters.Add(sqlParam);

            sqlParam = new System.Data.SqlClient.SqlParameter();
            sqlParam.ParameterName = "@sys_crosssiteassignto";
            sqlParam.Direction = ParameterDirection.Input;
            // Checkboxes are stored as 1 or 0, which matches the "1" test in btnEditPre_Clicked
            // when the dialog is loaded.
            if (chkAAISite.Checked)
                sqlParam.Value = 1;
            else
                sqlParam.Value = 0;
            dCmdSite.Parameters.Add(sqlParam);

            sqlParam = new System.Data.SqlClient.SqlParameter();
            sqlParam.ParameterName = "@sys_blockgroupemail";
            sqlParam.Direction = ParameterDirection.Input;
            if (chkBlkEmail.Checked)
                sqlParam.Value = 1;
            else
                sqlParam.Value = 0;
            dCmdSite.Parameters.Add(sqlParam);

            return LayUtilDA.RunSqlCmd(dCmdSite);
        }

        // Reached only after a rename; the individual command results are not combined into this
        // return value.
        return true;
    }

    /// <summary>
    /// Inserts a group row from the dialog fields, mapping values the same way as Update: a numeric
    /// threshold or 0, NULL for no mail group, the frequency as selected, and 1 or 0 for the two
    /// flags. It returns the result of LayUtilDA.RunSqlCmd.
    /// </summary>
    private bool Add()
    {
        int iReqOvr = 0;
        if (textReqOver.Text != "")
        {
            if (LayUtil.IsNumeric(textReqOver.Text))
            {
                iReqOvr = int.Parse(textReqOver.Text);
            }
        }
        // The name comes from textName, so when Update calls this during a rename the new name is
        // inserted.
        string strName = textName.Text;

        System.Data.SqlClient.SqlCommand dCmdSite = new System.Data.SqlClient.SqlCommand();

        dCmdSite.CommandText = "INSERT INTO analgroup (sys_analgroup, sys_escalate1email, sys_escalate2email, sys_escalate3email ,sys_resolveemail, sys_requestsover, sys_requestsovernotifygroup, sys_requestsovernotifyfreq, sys_crosssiteassignto, sys_blockgroupemail) VALUES (@sys_analgroup, @sys_escalate1email, @sys_escalate2email, @sys_escalate3email ,@sys_resolveemail, @sys_requestsover, @sys_requestsovernotifygroup, @sys_requestsovernotifyfreq, @sys_crosssiteassignto, @sys_blockgroupemail)";

        System.Data.SqlClient.SqlParameter sqlParam = new System.Data.SqlClient.SqlParameter();
        sqlParam.ParameterName = "@sys_analgroup";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strName;
        dCmdSite.Parameters.Add(sqlParam);

        sqlParam = new System.Data.SqlClient.SqlParameter();
        sqlParam.ParameterName = "@sys_escalate1email";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = textEsc1.Text;
        dCmdSite.Parameters.Add(sqlParam);

        sqlParam = new System.Data.SqlClient.SqlParameter();
        sqlParam.ParameterName = "@sys_escalate2email";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = textEsc2.Text;
        dCmdSite.Parameters.Add(sqlParam);

        sqlParam = new System.Data.SqlClient.SqlParameter();
        sqlParam.ParameterName = "@sys_escalate3email";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = textEsc3.Text;
        dCmdSite.Parameters.Add(sqlParam);

        sqlParam = new System.Data.SqlClient.SqlParameter();
        sqlParam.ParameterName = "@sys_resolveemail";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = textRes.Text;
        dCmdSite.Parameters.Add(sqlParam);

        sqlParam = new System.Data.SqlClient.SqlParameter();
        sqlParam.ParameterName = "@sys_requestsover";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = iReqOvr;
        dCmdSite.Parameters.Add(sqlParam);

        sqlParam = new System.Data.SqlClient.SqlParameter();
        sqlParam.ParameterName = "@sys_requestsovernotifygroup";
        sqlParam.Direction = ParameterDirection.Input;
        // Empty and "0" both mean no notify group and become NULL, the same rule Update applies.
        if (ddMailGrp.SelectedValue == "" || ddMailGrp.SelectedValue == "0")
        {
            sqlParam.Value = System.DBNull.Value;
        }
        else
        {
            sqlParam.Value = ddMailGrp.SelectedValue;
        }
        dCmdSite.Parameters.Add(sqlParam);


        sqlParam = new System.Data.SqlClient.SqlParameter();
        sqlParam.ParameterName = "@sys_requestsovernotifyfreq";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = ddMailGrpEvry.SelectedValue;
        dCmdSite.Parameters.Add(sqlParam);

        sqlParam = new System.Data.SqlClient.SqlParameter();
        sqlParam.ParameterName = "@sys_crosssiteassignto";
        sqlParam.Direction = ParameterDirection.Input;
        if (chkAAISite.Checked)
            sqlParam.Value = 1;
        else
            sqlParam.Value = 0;
        dCmdSite.Parameters.Add(sqlParam);

        sqlParam = new System.Data.SqlClient.SqlParameter();
        sqlParam.ParameterName = "@sys_blockgroupemail";
        sqlParam.Direction = ParameterDirection.Input;
        if (chkBlkEmail.Checked)
            sqlParam.Value = 1;
        else
            sqlParam.Value = 0;
        dCmdSite.Parameters.Add(sqlParam);

        return LayUtilDA.RunSqlCmd(dCmdSite);
    }

    /// <summary>
    /// Closes the edit and delete dialogs, reloads the grid, then rebuilds the mail-group drop-down
    /// from the same ds field. This makes a newly added or renamed group appear there and a deleted
    /// one disappear.
    /// </summary>
    private void UpdatePage()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateList();
        // Cleared first because InitMyCtrl already filled the list; appending again would leave
        // duplicate entries.
        ddMailGrp.Items.Clear();
        ddMailGrp.Items.Add(new DropDownItem("(None)", ""));
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
                ddMailGrp.Items.Add(new DropDownItem(dr["sys_analgroup"].ToString(), dr["sys_analgroup"].ToString()));
        }
        ddMailGrp.SelectedValue = "";
    }

    /// <summary>
    /// Deletes the group in textNameH only when all four dependency counts are zero. Each positive
    /// count hides the delete button and adds a line to lbDelMSG. For example, counts 3, 0, 2 and 0
    /// give two lines and the "cannot be deleted" caption, and the dialog stays open.
    /// </summary>
    protected void btnDel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        string strName = textNameH.Text;
        int iCount = UserDA.CheckAnalGrpDependant(strName);
        // The message is cleared on each attempt, so lines from an earlier attempt do not pile up.
        lbDelMSG.Text = "";

        if (iCount > 0)
        {
            btnDel.Style["visibility"] = "hidden";
            lbDelMSG.Text = "The " + Application["appuserterm"] + " Group is against " + iCount.ToString() + " " + Application["apprequestterm"] + "<br/>";
        }

        int iCount2 = UserDA.PrbCheckAnalGrpDependant(strName);
        if (iCount2 > 0)
        {
            btnDel.Style["visibility"] = "hidden";
            lbDelMSG.Text = lbDelMSG.Text + "The " + Application["appuserterm"] + " Group is against " + iCount2.ToString() + " problem<br/>";
        }

        int iCount3 = UserDA.ChgCheckAnalGrpDependant(strName);
        if (iCount3 > 0)
        {
            btnDel.Style["visibility"] = "hidden";
            lbDelMSG.Text = lbDelMSG.Text + "The " + Application["appuserterm"] + " Group is against " + iCount3.ToString() + " change<br/>";
        }

        int iCount4 = UserDA.Whiteboard(strName);
        if (iCount4 > 0)
        {
            btnDel.Style["visibility"] = "hidden";
            lbDelMSG.Text = lbDelMSG.Text + "The " + Application["appuserterm"] + " Group is against " + iCount4.ToString() + " whiteboard message";
        }

        // Any single positive count is enough to block the delete, even if the other counts are
        // zero.
        if (iCount > 0 || iCount2 > 0 || iCount3 > 0 || iCount4 > 0)
        {
            this.dialogDelConfirm.Header.CaptionText = "Analyst Group cannot be deleted";
        }
        else
        {
            // With no dependants, the four UserDA delete calls run in this order, ending with the
            // group row itself. The dialog then closes and the lists reload.
            UserDA.DeleteAnalGrpStatusDeny(strName);
            UserDA.DeleteAnalwhite(strName);
            UserDA.DeleteAnalGrpDep(strName);
            UserDA.DeleteAnalGrp(strName);
            dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            UpdatePage();
        }
    }

    /// <summary>
    /// Opens the skill tree for the group named in the image button's CommandArgument. textNameH
    /// keeps the name for btnUpdateReqTypes_Click.
    /// </summary>
    protected void btnEditSkillsPre_Clicked(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        ImageButton b = (ImageButton)sender;
        string strGrp = b.CommandArgument;
        textNameH.Text = strGrp;
        DispTree(strGrp);
    }

    /// <summary>
    /// Loads the group's stored skills into htTypeClass before building the tree, because
    /// LoadSubTree works out each node's check state from that set.
    /// </summary>
    private void DispTree(string strGrp)
    {
        DataSet ds = UserDA.GetAnalGrpSkills(strGrp);
        htTypeClass = new System.Collections.Hashtable();

        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            // Column 1 of each skill row holds the stored path, which serves as both key and
            // value.
            htTypeClass[dr[1].ToString()] = dr[1].ToString();
        }

        LoadClassTypesTree();
        this.dialogRequestTypes.Header.CaptionText = "Select Skills for " + strGrp;
        dialogRequestTypes.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    /// <summary>
    /// Rebuilds the tree from scratch. GetRequestTypeNodes("") supplies the root entries, and each
    /// one is expanded recursively with no selection inherited from a parent.
    /// </summary>
    private void LoadClassTypesTree()
    {
        treeRequestTypes.Nodes.Clear();
        DataSet ds = LibReqClassBR.GetRequestTypeNodes("");

        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            Infragistics.Web.UI.NavigationControls.DataTreeNode node = new Infragistics.Web.UI.NavigationControls.DataTreeNode();
            node.Text = dr[0].ToString();
            treeRequestTypes.Nodes.Add(node);
            LoadSubTree(node.Text, node, false);
        }
    }

    //return 0:not selected node, 1:half selected node, 2:selected node
    private int LoadSubTree(string strParent, Infragistics.Web.UI.NavigationControls.DataTreeNode pNode, bool bParentSel)
    {
        // Builds pNode's children from GetRequestTypeNodes(strParent) and sets pNode's check state
        // bottom-up. A node whose own path is in htTypeClass, or that has such an ancestor, is
        // checked along with its whole subtree through bParentSel. Otherwise, all-unchecked
        // children give unchecked and all-checked children give checked. Any mix, or any
        // half-selected child, gives indeterminate, and a node without children is decided by its
        // own text.
        int iResult = 1;
        bool bSelectedChild = false;
        bool bHalfSelectedChild = false;
        bool bNotSelectedChild = false;

        // A match here marks this node and, through the argument passed down, every node below it
        // as selected.
        if (htTypeClass.ContainsKey(strParent))
        {
            bParentSel = true;
        }
        
        DataSet ds = LibReqClassBR.GetRequestTypeNodes(strParent);
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            Infragistics.Web.UI.NavigationControls.DataTreeNode node = new Infragistics.Web.UI.NavigationControls.DataTreeNode();
            string strTypeClass = dr[0].ToString();
            // A child's path starts with the parent path plus one separator character, which is
            // cut off for the label. For example, parent "Hardware" with child "Hardware/Printer"
            // shows "Printer".
            node.Text = strTypeClass.Substring(strParent.Length + 1);
            pNode.Nodes.Add(node);
            // The full child path is passed down, so htTypeClass lookups in the child use the
            // whole path rather than the short label.
            int iRet = LoadSubTree(strTypeClass, node, bParentSel);

            if (iRet == 0)
                bNotSelectedChild = true;
            else if (iRet == 1)
                bHalfSelectedChild = true;
            else
                bSelectedChild = true;
        }

        // An inherited or direct selection overrides whatever the children reported.
        if (bParentSel)
        {
            iResult = 2;
            pNode.CheckState = Infragistics.Web.UI.CheckBoxState.Checked;
        }
        else
        {
            // A worked case: children returning 0 and 2 match none of the first three tests and
            // end in the final branch, giving 1, which means indeterminate.
            if (bNotSelectedChild && !bHalfSelectedChild && !bSelectedChild)
            {
                iResult = 0;
                pNode.CheckState = Infragistics.Web.UI.CheckBoxState.Unchecked;
            }
            else if (!bNotSelectedChild && !bHalfSelectedChild && bSelectedChild)
            {
                iResult = 2;
                pNode.CheckState = Infragistics.Web.UI.CheckBoxState.Checked;
            }
            else if (!bSelectedChild && !bHalfSelectedChild && !bNotSelectedChild)
            {
                // Reached only when the node has no children: it is checked when its display text
                // is a key in htTypeClass.
                if (htTypeClass.ContainsKey(pNode.Text))
                {
                    iResult = 2;
                    pNode.CheckState = Infragistics.Web.UI.CheckBoxState.Checked;
                }
                else
                {
                    iResult = 0;
                    pNode.CheckState = Infragistics.Web.UI.CheckBoxState.Unchecked;
                }
            }
            else
            {
                iResult = 1;
                pNode.CheckState = Infragistics.Web.UI.CheckBoxState.Indeterminate;
            }
        }

        return iResult;
    }

    /// <summary>
    /// Replaces the group's skills. All of them are cleared first, then each root node is walked
    /// and the checked paths are stored, so a node that was unchecked is removed simply by not
    /// being written back. It reads the CheckState values the tree holds at the postback.
    /// </summary>
    protected void btnUpdateReqTypes_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        string strGrp = textNameH.Text;

        UserDA.ClearGrpSkills(strGrp);

        foreach (Infragistics.Web.UI.NavigationControls.DataTreeNode node in treeRequestTypes.Nodes)
        {
            CheckSubTree(node, strGrp, "");
        }

        dialogRequestTypes.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }

    /// <summary>
    /// Writes one skill per fully checked subtree rather than per leaf. A checked node stores its
    /// full path and stops, an indeterminate node recurses into its children, and an unchecked node
    /// stores nothing. For example, with "Hardware" indeterminate and its child "Printer" checked,
    /// the path "Hardware/Printer" is stored.
    /// </summary>
    private void CheckSubTree(Infragistics.Web.UI.NavigationControls.DataTreeNode pNode, string strGrp, string strPrefix)
    {
        // Builds the path prefix: empty for root nodes, otherwise the parent path followed by "/".
        string strnode = strPrefix;
        if (strnode != "")
        {
            strnode = strnode + "/";
        }

        if (pNode.CheckState == Infragistics.Web.UI.CheckBoxState.Unchecked)
        {
            return;
        }
        else if (pNode.CheckState == Infragistics.Web.UI.CheckBoxState.Indeterminate)
        {
            foreach (Infragistics.Web.UI.NavigationControls.DataTreeNode node in pNode.Nodes)
            {
                CheckSubTree(node, strGrp, strnode + pNode.Text);
            }
        }
        else if (pNode.CheckState == Infragistics.Web.UI.CheckBoxState.Checked)
        {
            // The children of a checked node are not visited; LoadSubTree checks them again from
            // this one stored path through bParentSel.
            UserDA.AddGrpSkills(strnode + pNode.Text, strGrp);
        }
        return;
    }

    /// <summary>
    /// Opens the member dialog for the group named in CommandArgument. Storing the name in
    /// textNameH lets Page_Load rebuild the checkbox grid on later postbacks while the dialog is
    /// open.
    /// </summary>
    protected void btnEditAnalystPre_Clicked(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        ImageButton b = (ImageButton)sender;
        String strName = b.CommandArgument;
        textNameH.Text = strName;
        InitUserList(strName);
        this.dialogSelUser.Header.CaptionText = "Select " + Application["appuserterm"] + " for " + strName;
        dialogSelUser.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    /// <summary>
    /// Opens the site dialog for the group named in CommandArgument, keeping the name in textNameH
    /// for Page_Load in the same way as the member dialog.
    /// </summary>
    protected void btnEditSitePre_Clicked(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        ImageButton b = (ImageButton)sender;
        String strName = b.CommandArgument;
        textNameH.Text = strName;
        InitSiteList(strName);
        this.dialogSelSite.Header.CaptionText = "Select " + Application["appsiteterm"] + " for " + strName;
        dialogSelSite.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal; 
    }

    protected void btnEditSettingsPre_Clicked(object sender, System.Web.UI.ImageClickEventArgs e)
    {
    }

    /// <summary>
    /// Builds the member lookup for strName, then binds all enabled users to dgUserList with a
    /// checkbox column whose template reads that lookup. The lookup has to be filled before
    /// DataBind, since the template is instantiated during binding.
    /// </summary>
    private void InitUserList(string strName)
    {
        htROUser = new System.Collections.Hashtable();
        htUseDefGrp = new System.Collections.Hashtable();
        DataSet ds = UserDA.GetUserInGrp(strName);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Names are lower-cased here and in CheckTemplate's lookup, so "Admin" and "admin"
                // count as the same member.
                htROUser[dr["sys_username"].ToString().ToLower()] = "true";
                if (dr["sys_username"].ToString() == "1")
                {
                    htUseDefGrp["sys_username"] = dr["sys_analgroup"].ToString();
                }
            }
        }

        DataSet ds2 = UserDA.GetEnableUserList();

        // The template column is created or refreshed before binding, so each row gets a checkbox
        // tied to this group.
        CreateColumns(strName);

        dgUserList.DataSource = ds2;
        dgUserList.DataBind();
    }

    /// <summary>
    /// Fills htSite with the group's site ids, then binds every site from GetComSites("") to one of
    /// two grids chosen by the appcompanylevel setting: dgSiteList when it is "true",
    /// dgSiteListWithoutCom otherwise. Only the chosen grid is made visible.
    /// </summary>
    private void InitSiteList(string strGrp)
    {
        htSite = new System.Collections.Hashtable();
        DataSet ds = UserDA.GetGrpSites(strGrp);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                htSite[dr["sys_siteid"].ToString()] = "true";
            }
        }

        DataSet ds2 = UserDA.GetComSites("");

        // Any value other than the exact string "true" selects the grid without the company
        // column.
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            dgSiteList.ClearDataSource();
            CreateSiteColumns(strGrp, this.dgSiteList);
            dgSiteList.Visible = true;
            dgSiteListWithoutCom.Visible = false;
            dgSiteList.DataSource = ds2;
            dgSiteList.DataBind();
        }
        else
        {
            dgSiteListWithoutCom.ClearDataSource();
            CreateSiteColumns(strGrp, this.dgSiteListWithoutCom);
            dgSiteList.Visible = false;
            dgSiteListWithoutCom.Visible = true;
            dgSiteListWithoutCom.DataSource = ds2;
            dgSiteListWithoutCom.DataBind();      
        }

    }

    /// <summary>
    /// Adds a "Members" template column on first use and, on every call, assigns a new
    /// CheckTemplate bound to strGrp, so the checkboxes act on the group currently selected.
    /// </summary>
    private void CreateColumns(string strGrp)
    {
        TemplateDataField tp = (TemplateDataField)dgUserList.Columns["Members"];
        if (tp == null)
        {
            TemplateDataField tmpField = new TemplateDataField();
            tmpField.Key = "Members";

            tmpField.Header.Text = "";
            dgUserList.Columns.Add(tmpField);
        }
        tp = (TemplateDataField)dgUserList.Columns["Members"];
        tp.ItemTemplate = new CheckTemplate(this, strGrp);

        tp.Width = new System.Web.UI.WebControls.Unit("40%");
    }

    /// <summary>
    /// Works like CreateColumns for whichever site grid is passed in, using CheckSiteTemplate and a
    /// 30% width.
    /// </summary>
    private void CreateSiteColumns(string strGrp, WebDataGrid dgSite)
    {
        TemplateDataField tp = (TemplateDataField)dgSite.Columns["Members"];
        if (tp == null)
        {
            TemplateDataField tmpField = new TemplateDataField();
            tmpField.Key = "Members";

            tmpField.Header.Text = "";
            dgSite.Columns.Add(tmpField);
        }
        tp = (TemplateDataField)dgSite.Columns["Members"];
        tp.ItemTemplate = new CheckSiteTemplate(this, strGrp);
        tp.Width = new System.Web.UI.WebControls.Unit("30%");
    }

    /// <summary>
    /// Per-row checkbox for user membership. CreateColumns creates it with the page and the group
    /// name, and it reads and updates the page's htROUser.
    /// </summary>
    class CheckTemplate : ITemplate
    {
        private Admin_UGAnalGroup ParentPage;
        private String strGrp;

        public CheckTemplate(Admin_UGAnalGroup pPage, string strGroup)
        {
            ParentPage = pPage;
            strGrp = strGroup;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            // Expects each row's data item to be a DataRowView with a sys_username column. Rows
            // with an empty name get no checkbox.
            String strUser = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_username"].ToString();

            if (strUser != "")
            {
                CheckBox cb = new CheckBox();
                cb.Checked = IsEnable(strUser.ToLower());
                // The ID joins user and group, so it stays the same across postbacks for the same
                // row and group. That lets the posted check state and its CheckedChanged event
                // reach the box after Page_Load recreates it.
                cb.ID = strUser + strGrp;
                // Each click posts back at once, so membership is saved per click rather than with
                // a separate save button.
                cb.AutoPostBack = true;
                cb.Attributes.Add("User", strUser);
                cb.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);
                container.Controls.Add(cb);
            }
        }

        /// <summary>
        /// The caller passes the name already lower-cased to match the htROUser keys.
        /// </summary>
        private bool IsEnable(string strUser)
        {
            if (ParentPage.htROUser[strUser] != null && ParentPage.htROUser[strUser].ToString() == "true")
                return true;
            return false;
        }

        /// <summary>
        /// Adds or removes the user in the database first and updates htROUser, then rebinds the
        /// user grid so the boxes show the new state.
        /// </summary>
        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox b = (CheckBox)sender;
            string strUser = b.Attributes["User"].ToString();

            if (b.Checked)
            {
                UserDA.AddUser2Grp(strGrp, strUser);
                ParentPage.htROUser[strUser] = "true";
            }
            else
            {
                UserDA.RmvUserFrmGrp(strGrp, strUser);
                if (ParentPage.htROUser[strUser] != null)
                {
                    ParentPage.htROUser.Remove(strUser);
                }
            }
            // InitUserList rebuilds htROUser from the database, so the grid ends up showing the
            // stored membership.
            ParentPage.InitUserList(strGrp);
        }
    }

    /// <summary>
    /// Checkbox template for marking this group as a user's default group. A box is enabled only
    /// for users that are members in htROUser; for others it is forced unchecked and disabled. A
    /// change calls SetUserDefGrp or ClrUserDefGrp without rebinding the grid.
    /// </summary>
    class CheckDefGrpTemplate : ITemplate
    {
        private Admin_UGAnalGroup ParentPage;
        private String strGrp;

        public CheckDefGrpTemplate(Admin_UGAnalGroup pPage, string strGroup)
        {
            ParentPage = pPage;
            strGrp = strGroup;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            String strUser = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_username"].ToString();

            if (strUser != "")
            {
                CheckBox cb = new CheckBox();
                
                // Checked only when the lookup value for this user equals this template's group
                // name.
                if (ParentPage.htUseDefGrp[strUser] != null && ParentPage.htUseDefGrp[strUser].ToString() == strGrp)
                {
                    cb.Checked = true;
                }
                else
                {
                    cb.Checked = false;
                }
                
                // The "DefGrp" suffix keeps these IDs apart from CheckTemplate's user-plus-group
                // IDs in the same row.
                cb.ID = strUser + strGrp + "DefGrp";
                cb.AutoPostBack = true;
                cb.Attributes.Add("User", strUser);
                cb.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);

                if (ParentPage.htROUser[strUser] != null && ParentPage.htROUser[strUser].ToString() == "true")
                {
                    cb.Enabled = true;
                }
                else
                {
                    cb.Checked = false;
                    cb.Enabled = false;
                }
                container.Controls.Add(cb);
            }
        }

        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox b = (CheckBox)sender;
            string strUser = b.Attributes["User"].ToString();

            if (b.Checked)
            {
                UserDA.SetUserDefGrp(strGrp, strUser);
            }
            else
            {
                UserDA.ClrUserDefGrp(strGrp, strUser);
            }
        }
    }

    /// <summary>
    /// Per-row checkbox linking a site to the group. It reads htSite for the starting state and
    /// writes each change straight to the database.
    /// </summary>
    class CheckSiteTemplate : ITemplate
    {
        private Admin_UGAnalGroup ParentPage;
        private String strGrp;

        public CheckSiteTemplate(Admin_UGAnalGroup pPage, string strGroup)
        {
            ParentPage = pPage;
            strGrp = strGroup;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            // Expects a sys_siteid column in each row's DataRowView. Rows with an empty id get no
            // checkbox.
            String strSiteId = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_siteid"].ToString();

            if (strSiteId != "")
            {
                CheckBox cb = new CheckBox();
                cb.Checked = IsEnable(strSiteId);
                // Site id plus group name keeps the ID the same across postbacks, so the change
                // event can be matched to the recreated box.
                cb.ID = strSiteId + strGrp;
                cb.AutoPostBack = true;
                cb.Attributes.Add("SiteId", strSiteId);
                cb.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);
                container.Controls.Add(cb);
            }
        }

        /// <summary>
        /// Compares ids exactly as stored, with no case folding, unlike the user-name lookup.
        /// </summary>
        private bool IsEnable(string strSiteId)
        {
            if (ParentPage.htSite[strSiteId] != null && ParentPage.htSite[strSiteId].ToString() == "true")
                return true;
            return false;
        }

        /// <summary>
        /// Unlike CheckTemplate, this handler leaves htSite unchanged and does not rebind.
        /// InitSiteList, called from Page_Load on the next postback while the dialog is open,
        /// reloads htSite from the database.
        /// </summary>
        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox b = (CheckBox)sender;
            string strSiteId = b.Attributes["SiteId"].ToString();

            if (b.Checked)
            {
                UserDA.AddSite2Grp(strGrp, strSiteId);
            }
            else
            {
                UserDA.RmvSiteFrmGrp(strGrp, strSiteId);
            }
        }
    }
}
