/*
 * Admin page for managing CAB groups: it lists every group in the grid dg, and lets an admin add
 * or rename a group and edit its description through dialogInfo, delete a group through
 * dialogDelConfirm, and tick members through dialogSelUser. The hidden text box textNameH carries
 * the selected group name across postbacks, and the edit, delete and membership handlers all read
 * it. textOP holds "Add" or "Update" and picks the branch in btnUpdate_Click. While the member
 * dialog is open, each request rebuilds the member grid's checkbox column, and every tick writes
 * the membership change at once.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.NavigationControls;

public partial class UGCabGrp : System.Web.UI.Page
{
    /// <summary>
    /// Group list bound to dg by UpdateList; btnEditPre_Clicked declares its own local of the same
    /// name, so it does not touch this field.
    /// </summary>
    public DataSet ds;
    /// <summary>
    /// Usernames already in the group being edited, each mapped to "true"; rebuilt by InitUserList
    /// and read by CheckTemplate.IsEnable while the member grid binds.
    /// </summary>
    private Hashtable htROUser;
    private Hashtable htSite;
    private Hashtable htTypeClass;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            InitMyCtrl();
        }

        // The group grid is rebound on every request, postbacks included, before any button
        // handler runs; handlers that change data rebind it again through UpdatePage.
        UpdateList();
        // The checkboxes in the member grid are created in code, so they must be rebuilt on each
        // postback while the dialog is visible, or their CheckedChanged events cannot fire;
        // textNameH supplies the group.
        if (dialogSelUser.WindowState != Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden)
        {
            InitUserList(textNameH.Text);
        }
    }

    #region Initialization
    private void InitMyCtrl()
    {
        dialogSelUser.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogSelUser.Header.CaptionText = "Select " + Application["appuserterm"] + "";

        lbTTL.Text = "Manage CAB Group";

        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogInfo.Header.CaptionText = "Edit " + Application["appuserterm"] + " Group";

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        // Relies on dg having at least three columns.
        dg.Columns[2].Header.Text = Application["appuserterm"].ToString();

        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        dg.ClearDataSource();

        ds = UserDA.GetCabGrp();

        if (ds == null || ds.Tables.Count == 0)
        {
            return;
        }

        dg.DataSource = ds;
        dg.DataBind();
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Both grids share one row handler, which reapplies the page font.
        dg.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        dgUserList.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }
    #endregion

    #region Event Handlers
    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }
    #endregion

    #region Button Clicks
    protected void btnEditPre_Clicked(object sender, EventArgs e)
    {
        lbMSG.Text = "";

        LinkButton lb = (LinkButton)sender;
        string groupName = lb.CommandArgument;

        // An empty command argument names no group, so the dialog stays closed.
        if (groupName == "")
        {
            return;
        }

        textNameH.Text = groupName;

        DataSet ds = UserDA.GetCabGroupInfo(groupName);

        // If the group has no info row, the dialog stays closed, but textNameH already holds the
        // new name.
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
        {
            return;
        }
        DataRow dr = ds.Tables[0].Rows[0];

        textName.Text = groupName;
        textDesc.Text = dr["sys_cab_description"].ToString();

        textOP.Text = "Update";
        dialogInfo.Header.CaptionText = "Edit Cab Group";

        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    /// <summary>
    /// A rename is done as insert, move, delete: renaming "A" to "B" checks that "B" is free, then
    /// runs InsCabGrp("B"), UpdCabGrpDep("A","B") and DeleteCabGrp("A"). bResult turns true only if
    /// all three succeed, and a failed later step does not undo the earlier ones. Keeping the same
    /// name only updates the description in place.
    /// </summary>
    protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        if (textName.Text == "")
        {
            lbMSG.Text = "Group Name cannot be empty";
            return;
        }

        string strOP = textOP.Text;
        string oldName = textNameH.Text;
        string newName = textName.Text;

        // Any other textOP value skips both branches and just closes the dialogs.
        if (strOP == "Add")
        {
            if (UserDA.CheckExistCabGrp(newName) == true)
            {
                lbMSG.Text = "'" + newName + "' already exists.";
                return;
            }

            if (UserDA.InsCabGrp(newName, textDesc.Text) == false)
            {
                lbMSG.Text = "Failed to add.";
                return;
            }
        }
        else if (strOP == "Update")
        {
            if (oldName != newName)
            {
                if (UserDA.CheckExistCabGrp(newName) == true)
                {
                    lbMSG.Text = "'" + newName + "' already exists.";
                    return;
                }

                bool bResult = false;
                if (UserDA.InsCabGrp(newName, textDesc.Text) == true)
                {
                    if (UserDA.UpdCabGrpDep(oldName, newName) == true)
                    {
                        if (UserDA.DeleteCabGrp(oldName) == true)
                        {
                            bResult = true;
                        }
                    }
                }

                if (bResult == false)
                {
                    lbMSG.Text = "Failed to update.";
                    return;
                }
            }
            else
            {
                if (UserDA.UpdCabGrp(oldName, newName, textDesc.Text) == false)
                {
                    lbMSG.Text = "Failed to update.";
                    return;
                }
            }
        }

        // Later actions in this session now target the saved name.
        textNameH.Text = newName;

        UpdatePage();
    }

    private void UpdatePage()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateList();
    }

    /// <summary>
    /// A group still used by approvals is not deleted: the count is shown and btnDel is hidden,
    /// leaving only the message. Otherwise its dependant rows are removed and then the group; both
    /// return values are ignored.
    /// </summary>
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        string name = textNameH.Text;

        if (name == "")
        {
            return;
        }

        int intCount = UserDA.CheckCabGrpDependant(name);
        if (intCount > 0)
        {
            lbDelMSG.Text = "The Cab Group is against " + intCount.ToString() + " approvals.";
            btnDel.Style["visibility"] = "hidden";
            return;
        }

        UserDA.DeleteCabGrpDep(name);
        UserDA.DeleteCabGrp(name);

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        UpdatePage();
    }

    protected void btnEditAnalystPre_Clicked(object sender, ImageClickEventArgs e)
    {
        ImageButton ibtn = (ImageButton)sender;
        string name = ibtn.CommandArgument;
        textNameH.Text = name;

        InitUserList(name);

        dialogSelUser.Header.CaptionText = "Select " + Application["appuserterm"] + " for " + name + "";
        dialogSelUser.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    protected void btnEditSettingsPre_Clicked(object sender, ImageClickEventArgs e)
    {
    }
    #endregion

    /// <summary>
    /// Fills htROUser with the group's members, then binds every user to dgUserList with a checkbox
    /// column for this group, each box ticked when the user is a member.
    /// </summary>
    private void InitUserList(string strName)
    {
        htROUser = new Hashtable();
        DataSet ds = UserDA.GetUserInCab(strName);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Hashtable.Add throws if the same username appears twice in the member result.
                htROUser.Add(dr["sys_username"].ToString(), "true");
            }
        }

        ds = UserDA.GetUsers();

        CreateColumns(strName);

        dgUserList.DataSource = ds;
        dgUserList.DataBind();
    }

    private void CreateColumns(string strGrp)
    {
        // The "Members" column is created once if absent; its template is replaced on every call
        // so it carries the current group name.
        TemplateDataField column = (TemplateDataField)dgUserList.Columns["Members"];

        if (column == null)
        {
            TemplateDataField col = new TemplateDataField();
            col.Key = "Members";
            col.Header.Text = "Members";

            dgUserList.Columns.Add(col);
        }

        column = (TemplateDataField)dgUserList.Columns["Members"];
        column.ItemTemplate = new CheckTemplate(this, strGrp);
        column.Width = new Unit("40%");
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

        public void InstantiateIn(System.Web.UI.Control container)
        {
            // Expects rows bound from a DataSet or DataTable, so that DataItem is a DataRowView;
            // users with an empty name get no checkbox.
            string strUser = ((DataRowView)((TemplateContainer)container).DataItem)["sys_username"].ToString();

            if (strUser != "")
            {
                CheckBox cbx = new CheckBox();
                cbx.Checked = IsEnable(strUser);
                // The ID joins user and group, for example "u1" + "G" gives "u1G", so the same box
                // gets the same ID on each rebuild for that group.
                cbx.ID = strUser + strGrp;
                cbx.AutoPostBack = true;
                // The username is stored as an attribute so the change handler can read it back
                // from the sender.
                cbx.Attributes.Add("User", strUser);
                cbx.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);
                
                container.Controls.Add(cbx);
            }
        }

        private bool IsEnable(string strUser)
        {
            // True only when the user is present with the value "true".
            if (ParentPage.htROUser[strUser] != null && ParentPage.htROUser[strUser].ToString() == "true")
            {
                return true;
            }

            return false;
        }

        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cbx = (CheckBox)sender; 
            string strZone = cbx.Attributes["User"].ToString();

            // Each tick posts back and is written at once: checking adds the user to the group,
            // unchecking removes it.
            if (cbx.Checked == true)
            {
                UserDA.AddUser2CabGrp(strGrp, strZone);
            }
            else
            {
                UserDA.RmvUserFrmCabGrp(strGrp, strZone);
            }
        }
    }
}
