/*
 * Lets an admin list CAB groups, add, rename, describe and delete them, and choose their members.
 * Group data comes from UserDA, and the grid is rebound on every request. textNameH carries the
 * group currently being edited, deleted or staffed between postbacks. The member dialog lists
 * every user with a checkbox, ticked when InitUserList found that user in htROUser, and each tick
 * change posts back and adds or removes the membership at once. The textOP value decides whether
 * btnUpdate_Click inserts or updates a group.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using System.Text.RegularExpressions;
using System.Collections;
using System.Web.Hosting;
using System.Web.Security;
using System.Web.Profile;

public class UGCabGrp : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Holds the group list loaded by the most recent UpdateList call.
    /// </summary>
    public System.Data.DataSet ds;
    /// <summary>
    /// Filled by InitUserList with the current group's member names, each mapped to "true".
    /// CheckTemplate.IsEnable reads it while the member grid binds in the same request.
    /// </summary>
    private System.Collections.Hashtable htROUser;
    private System.Collections.Hashtable htSite;
    private System.Collections.Hashtable htTypeClass;

    protected ScriptManager ScriptManager1;
    protected Label lbTTL;
    protected ImageButton btnAddPre;
    protected WebDataGrid dg;
    protected Label Label1;
    protected Label lbName;
    protected TextBox textName;
    protected Label Label3;
    protected TextBox textDesc;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected Label lbMSG;
    protected ImageButton btnUpdate;
    protected WebDialogWindow dialogInfo;
    protected Label lbDelMSG;
    protected ImageButton btnDel;
    protected WebDialogWindow dialogDelConfirm;
    protected WebDataGrid dgUserList;
    protected WebDialogWindow dialogSelUser;
    protected TextBox textOP;
    protected TextBox textNameH;
    protected WebDialogWindow dialogHidden;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm form1;

    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }

    /// <summary>
    /// On page load
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(System.Object sender, System.EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        // The grid is rebound on every request, postbacks included, so its row buttons exist again
        // before their click events are raised.
        UpdateList();
        // While the member dialog is open, its checkboxes must be rebuilt for the group in
        // textNameH so their CheckedChanged events can fire.
        if (dialogSelUser.WindowState != DialogWindowState.Hidden)
        {
            InitUserList(textNameH.Text);
        }

    }


    /// <summary>
    /// Init my controls.
    /// </summary>
    private void InitMyCtrl()
    {
        dialogSelUser.WindowState = DialogWindowState.Hidden;
        dialogSelUser.Header.CaptionText = "Select " + Application["appuserterm"];
        lbTTL.Text = "Manage CAB Group";
        dialogInfo.WindowState = DialogWindowState.Hidden;
        dialogInfo.Header.CaptionText = "Edit " + Application["appuserterm"] + " Group";
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogHidden.WindowState = DialogWindowState.Hidden;
        // Application["appuserterm"] must be set here, since ToString is called on it.
        dg.Columns[2].Header.Text = Application["appuserterm"].ToString();

        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Update CAB Group List
    /// </summary>
    private void UpdateList()
    {
        // Clear results
        dg.ClearDataSource();
        ds = UserDA.GetCabGrp();

        // A null result, or one with no tables, leaves the grid cleared instead of failing.
        if (ds != null)
        {
            if (ds.Tables.Count > 0)
            {
                // Data binding
                dg.DataSource = ds;
                dg.DataBind();
            }
        }
    }


    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
        dgUserList.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
   }

    /// <summary>
    /// Set font.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }


    /// <summary>
    /// Open the edit popup for the selected group
    /// </summary>
    protected void btnEditPre_Clicked(Object sender, EventArgs e)
    {
        lbMSG.Text = "";
        LinkButton btn = (LinkButton)sender;
        string s_name = btn.CommandArgument;

        if (s_name == "")
        {
            return;
        }

        // The old name is kept in textNameH so btnUpdate_Click can tell a rename from a change to
        // the description only.
        textNameH.Text = s_name;
        System.Data.DataSet ds = UserDA.GetCabGroupInfo(s_name);

        // If the group cannot be read, the dialog stays closed, although textNameH has already
        // been set.
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
        {
            return;
        }

        System.Data.DataRow dr = ds.Tables[0].Rows[0];
        textName.Text = s_name;
        textDesc.Text = dr["sys_cab_description"].ToString();
        textOP.Text = "Update";
        dialogInfo.Header.CaptionText = "Edit Cab Group";
        dialogInfo.WindowState = DialogWindowState.Normal;
    }

    /// <summary>
    /// Click on button Update (Add / Modify)
    /// </summary>
    protected void btnUpdate_Click(Object sender, ImageClickEventArgs e)
    {
        // An empty name stops here with the message shown, the dialog left open and nothing saved.
        if (textName.Text == "")
        {
            lbMSG.Text = "Group Name cannot be empty";
            return;
        }
        string op = textOP.Text.ToString();
        string sOld = textNameH.Text.ToString();
        string sNew = textName.Text.ToString();

        // When op is neither "Add" nor "Update", nothing is saved but the page still refreshes
        // below.
        if (op == "Add")
        {
            if (UserDA.CheckExistCabGrp(sNew))
            {
                lbMSG.Text = "'" + sNew + "' already exists.";
                return;
            }
            if (!UserDA.InsCabGrp(sNew, textDesc.Text.ToString()))
            {
                lbMSG.Text = "Failed to add.";
                return;
            }
        }
        else if (op == "Update")
        {
            // A rename is done as three steps: insert the new name, move dependants from old to
            // new, then delete the old group. b turns true only if all three succeed, so a failure
            // at any step reports "Failed to update." Example: renaming "A" to "B" when "B" exists
            // stops at the existence check with "'B' already exists."
            if (sOld != sNew)
            {
                if (UserDA.CheckExistCabGrp(sNew))
                {
                    lbMSG.Text = "'" + sNew + "' already exists.";
                    return;
                }
                bool b = false;
                if (UserDA.InsCabGrp(sNew, textDesc.Text.ToString()))
                {
                    if (UserDA.UpdCabGrpDep(sOld, sNew))
                    {
                        if (UserDA.DeleteCabGrp(sOld))
                        {
                            b = true;
                        }
                    }
                }
                if (!b)
                {
                    lbMSG.Text = "Failed to update.";
                    return;
                }
            }
            else
            {
                // When the name is unchanged, only the description changes, through UpdCabGrp with
                // equal old and new names.
                if (!(UserDA.UpdCabGrp(sOld, sNew, textDesc.Text.ToString())))
                {
                    lbMSG.Text = "Failed to update.";
                    return;
                }
            }
        }

        // The saved name becomes the current group, so later actions on this page refer to it.
        textNameH.Text = sNew;
        UpdatePage();
    }

    // Update page after Add / Modify / Delete.
    private void UpdatePage()
    {
        dialogInfo.WindowState = DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }

    /// <summary>
    /// Click Del
    /// </summary>
    protected void btnDel_Click(Object sender, ImageClickEventArgs e)
    {
        string sName = textNameH.Text;
        if (sName == "")
        {
            return;
        }
        else
        {
            // A group with dependants is not deleted: the count is shown and the delete button
            // hidden, which leaves the confirmation dialog open. Example: a count of 3 shows "The
            // Cab Group is against 3 approvals." With a count of 0, DeleteCabGrpDep runs before
            // DeleteCabGrp.
            int iCount = UserDA.CheckCabGrpDependant(sName);
            if (iCount > 0)
            {
                lbDelMSG.Text = "The Cab Group is against " + iCount.ToString() + " approvals.";
                btnDel.Style["visibility"] = "hidden";
            }
            else
            {
                UserDA.DeleteCabGrpDep(sName);
                UserDA.DeleteCabGrp(sName);
                dialogDelConfirm.WindowState = DialogWindowState.Hidden;
                UpdatePage();
            }
        }
    }

    /// <summary>
    /// Open the member selection popup for the group
    /// </summary>
    protected void btnEditAnalystPre_Clicked(Object sender, ImageClickEventArgs e)
    {
        ImageButton btn = (ImageButton)sender;
        string strTeam = btn.CommandArgument;
        // The group is stored here so later postbacks from the open dialog rebuild the list for
        // this group in Page_Load.
        textNameH.Text = strTeam;

        InitUserList(strTeam);

        dialogSelUser.Header.CaptionText = "Select " + Application["appuserterm"] + " for " + strTeam;
        dialogSelUser.WindowState = DialogWindowState.Normal;
    }


    protected void btnEditSettingsPre_Clicked(Object sender, ImageClickEventArgs e)
    {
    }

    // Init user selection list
    private void InitUserList(string strName)
    {
        // A new table is made on each call, so membership from another group never carries over.
        htROUser = new System.Collections.Hashtable();

        System.Data.DataSet ds = UserDA.GetUserInCab(strName);

        if (ds != null)
        {
            if (ds.Tables.Count > 0)
            {
                foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                {
                    // Hashtable.Add throws on a duplicate key, so a user name that appears twice
                    // in the result would fail here.
                    htROUser.Add(dr["sys_username"].ToString(), "true");
                }
            }
        }

        System.Data.DataSet dsUser = UserDA.GetUsers();
        // The column gets its template before DataBind, because the template creates each row's
        // checkbox for this group.
        CreateColumns(strName);
        dgUserList.DataSource = dsUser;
        dgUserList.DataBind();
    }

    private void CreateColumns(string strGrp)
    {
        // The cast yields null for a missing column; after one is added the key is looked up
        // again, so ct is never null below.
        TemplateDataField ct = (TemplateDataField)dgUserList.Columns["Members"];

        if (ct == null)
        {
            TemplateDataField df1 = new TemplateDataField();
            df1.Key = "Members";
            df1.Header.Text = "Members";
            dgUserList.Columns.Add(df1);
        }

        ct = (TemplateDataField)dgUserList.Columns["Members"];

        ct.ItemTemplate = new CheckTemplate(this, strGrp);
        ct.Width = new Unit("40%");
    }

    private class CheckTemplate : ITemplate
    {
        private UGCabGrp ParentPage;
        private string strGrp;
        public CheckTemplate(UGCabGrp pPage, string strGroup)
        {
            ParentPage = pPage;
            strGrp = strGroup;
        }

        public void InstantiateIn(Control container)
        {
            string s = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_username"].ToString();

            if (s != "")
            {
                CheckBox c = new CheckBox();
                c.Checked = IsEnable(s);
                // User name plus group name forms the control id. Example: user "u1" in group "G1"
                // gives "u1G1".
                c.ID = s + strGrp;
                c.AutoPostBack = true;
                c.Attributes.Add("User", s);
                c.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);
                container.Controls.Add(c);
            }
        }

        private bool IsEnable(string strUser)
        {
            // A user missing from the table, or mapped to anything other than "true", shows
            // unticked.
            if (ParentPage.htROUser[strUser] != null)
            {
                if (ParentPage.htROUser[strUser].ToString() == "true")
                    return true;
                else
                    return false;
            }
            else
            {
                return false;
            }
        }

        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chkSel = (CheckBox)sender;
            string s = chkSel.Attributes["User"].ToString();

            // Each tick change writes straight to the database; membership has no separate save
            // step.
            if (chkSel.Checked)
            {
                UserDA.AddUser2CabGrp(strGrp, s);
            }
            else
            {
                UserDA.RmvUserFrmCabGrp(strGrp, s);
            }

        }
    }
}
