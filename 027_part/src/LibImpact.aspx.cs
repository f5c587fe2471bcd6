/*
 * Lets an administrator list impact records in a grid and edit or delete one through pop-up
 * dialogs. Every request checks the admin login, sets up the dialogs on the first visit only, and
 * then rebinds the grid. The edit link puts the chosen record's key into the hidden textNameH box
 * and fills the edit dialog. The update and delete buttons read that key back, so they act on
 * whatever record was last opened for editing. A delete is refused while the impact is a
 * configured default or is still used by any request, problem or change.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.LayoutControls;

public partial class Admin_LibImpact : System.Web.UI.Page
{
    //----------------------------------------------------------------------------
    // Declaration
    //----------------------------------------------------------------------------
    #region Declaration
    public DataSet ds;
    #endregion

    #region Page Event Handlers

    protected void Page_Load(object sender, EventArgs e) 
    {
        // This runs first, so the rest of the page is only built for an admin session; what
        // happens otherwise is decided inside LayUtil.
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack) { // First Visit
            InitMyCtrl();
        }

        // The grid is rebound on every request, postbacks included, and this happens before any
        // click handler runs; handlers that change data call UpdatePage so the grid is bound again
        // with the new data.
        UpdateList();
    }

    #endregion

    #region Others

    private void InitMyCtrl() {
        
        // All dialogs start hidden, and the click handlers open them by setting their state to
        // Normal.
        dialogInfo.WindowState = DialogWindowState.Hidden;        
        dialogInfo.Header.CaptionText = "Edit Impact";
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogHidden.WindowState = DialogWindowState.Hidden;

        LayUtil.SetFont(form1, Application);
    }

    protected override void OnInit(EventArgs e) {
        base.OnInit(e);       
        // The row handler is attached in OnInit so it is already in place when Page_Load binds the
        // grid.
        this.dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }
    
    void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e) {
        // The page font is applied again for every row the grid initialises.
        LayUtil.SetFont(form1, Application);
    }
    #endregion

    //----------------------------------------------------------------------------
    // CRUD
    //----------------------------------------------------------------------------
    #region CRUD

    private void UpdateList() 
    {
        // The grid is cleared first, so when the lookup returns null or no tables, the early
        // return leaves an empty grid instead of rows from a previous binding.
        dg.ClearDataSource();

        // The edit and delete handlers call the same lookup with one record's key; here the whole
        // result is bound as the list.
        ds = LibImpactDA.GetItemInfo("");           

        if (ds == null || ds.Tables.Count <= 0) { return; }

        dg.DataSource = ds;
        dg.DataBind();
    }

    protected void btnEditPre_Clicked( object sender, EventArgs e )
    {
        lbMSG.Text = "";
        // The sender is cast directly to LinkButton, so this handler only works when it is wired
        // to a LinkButton's click.
        LinkButton id = (LinkButton)sender;

        String dkeyid = id.CommandArgument;

        // The key stays in this box across postbacks. btnUpdate_Click uses it as the record's
        // original name, and btnDel_Click uses it as the lookup key.
        textNameH.Text = dkeyid;

        DataSet ds = LibImpactDA.GetItemInfo(dkeyid);

        // When no row is found, the dialog stays hidden and nothing is filled in.
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
        { return; }

        DataRow dr = ds.Tables[0].Rows[0];
        textName.Text = dr["sys_impact"].ToString();
        textDesc.Text = dr["sys_impact_description"].ToString();        
      
        // This value sends btnUpdate_Click down its update branch.
        textOP.Text = "Update";
        dialogInfo.Header.CaptionText = "Edit Impact";
        dialogInfo.WindowState = DialogWindowState.Normal;
        textName.Focus();        
    }
    
    protected void btnUpdate_Click( object sender, ImageClickEventArgs e )
    {
        // Only a completely empty box is caught here; any other text goes on to the IsValidName
        // check.
        if ( textName.Text == "") {
            lbMSG.Text = "Impact Name cannot be empty";
            return;
        }

        String op = textOP.Text;
        String tbId = textNameH.Text;
        string curName = textName.Text;

        if (!LayUtil.IsValidName(curName))
        {
            lbMSG.Text = "Name can only consist of Characters and Numbers.";
            return;
        }
        
        // If op is neither "Add" nor "Update", nothing is written, but the dialogs still close and
        // the list is refreshed.
        if ( op == "Add" ) {
            if (LibImpactDA.CheckExist(textName.Text))
            {
                lbMSG.Text = string.Format("'{0}' already exists.", textName.Text);
                return;
            }
            LibImpactDA.InsertItem(textName.Text, textDesc.Text);
        }
        else if ( op == "Update" ) {
            // The duplicate check is skipped when the name is unchanged, so saving a record under
            // its own name does not fail. For example, renaming "High" to "Low" is refused if
            // "Low" already exists.
            if (tbId != textName.Text && LibImpactDA.CheckExist(textName.Text)) {
                lbMSG.Text = string.Format("'{0}' already exists.", textName.Text);
                return;
            }
            LibImpactDA.UpdateItem(tbId, textName.Text, textDesc.Text);            
        }

        // The hidden key now follows the new name, so a later delete looks up the record by the
        // name it has after the rename.
        textNameH.Text = curName;

        UpdatePage();
    }

    private void UpdatePage() {
        dialogInfo.WindowState = DialogWindowState.Hidden;
        this.dialogDelConfirm.WindowState = DialogWindowState.Hidden;        
        UpdateList();
    }

    protected void btnDel_Click( object sender, ImageClickEventArgs e )
    {        
        // This key is whatever the last edit left in textNameH; no record is chosen here.
        String dkeyid = textNameH.Text;

        DataSet dsi = LibImpactDA.GetItemInfo(dkeyid);
        if (dsi == null || dsi.Tables.Count == 0 || dsi.Tables[0].Rows.Count == 0) { return; }
        // The impact id is compared as a string with each default setting value below.
        string iid = dsi.Tables[0].Rows[0]["sys_impact_id"].ToString();

        //Protect Impact
        string defaultImpact = SysDA.GetSettingValue("appdefaultimpact", Application);

        // The three default settings are checked one after another, and the first match stops the
        // delete with its own message.
        if (iid == defaultImpact)
        {
            lbDelMSG.Text = "This is set to be default for " + Application["apprequestterm"] + " and cannot be deleted.";            
            return;
        }

        defaultImpact = SysDA.GetSettingValue("appdefaultimpactproblem", Application);

        if (iid == defaultImpact)
        {
            lbDelMSG.Text = "This is set to be default for Problem and cannot be deleted.";
            return;
        }

        defaultImpact = SysDA.GetSettingValue("appdefaultimpactchg", Application);

        if (iid == defaultImpact)
        {
            lbDelMSG.Text = "This is set to be default for Change and cannot be deleted.";
            return;
        }
        //----------------------------------------------------------------
        int iDepReq = LibImpactDA.CheckDependantReq(iid);
        int iDepPro = LibImpactDA.CheckDependantProblem(iid);
        int iDepChg = LibImpactDA.CheckDependantChg(iid);

        // All three usage counts are fetched before any check, but only the first non-zero one is
        // reported, in the order requests, problems, changes. For example, 0 requests and 3
        // problems gives "against 3 Problems".
        if (iDepReq > 0)
        {
            lbDelMSG.Text = string.Format("The Impact is against {0} {1}s", iDepReq, Application["apprequestterm"]);
            return;
        }
        else if (iDepPro > 0)
        {
            lbDelMSG.Text = "The Impact is against " + iDepPro + " Problems";
            return;
        }
        else if (iDepChg > 0)
        {
            lbDelMSG.Text = "The Impact is against " + iDepChg + " Changes";
            return;
        }

        // The record is deleted by its name key, not by the id used in the checks above.
        LibImpactDA.DeleteItem(dkeyid);
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;        
        // UpdatePage hides both dialogs and rebinds the grid so the deleted row disappears.
        UpdatePage();
    }

    #endregion
}
