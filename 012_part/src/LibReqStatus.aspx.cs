/*
 * Runs an admin page for request statuses: it lists them in a grid, edits or adds one in a dialog,
 * deletes one after a confirmation, and edits a per-status deny list of users and groups. Each
 * request checks for an admin login and rebinds the status grid first, and captions, dropdown
 * items and the default color are set only on the first request. The edit, delete and access
 * buttons put the chosen status id in textStatusIDH, and the save, delete and access code reads it
 * back from there. The access dialog's grids get checkbox columns from two nested template
 * classes. These read and change the page's htUser and htUserGrp deny sets and store each toggle
 * through LibReqStatusDA at once.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI.GridControls;
public partial class Admin_LibReqStatus : System.Web.UI.Page
{
    /// <summary>
    /// Holds the status list bound to dgRequestStatus; UpdateList refills it on each request.
    /// </summary>
    public DataSet ds;
    /// <summary>
    /// Usernames denied for the status in the access dialog, each mapped to "true"; the table is
    /// new on each request and filled by InitUserGroupList.
    /// </summary>
    private Hashtable htUser;
    /// <summary>
    /// Group names denied for that status, kept the same way as htUser.
    /// </summary>
    private Hashtable htUserGrp;
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session,Response);
        // Rebinds the grid on every request, postbacks included, so the list reflects any save or
        // delete made in a handler later in the request only once UpdatePage rebinds it again.
        UpdateList();
        if (!IsPostBack)
        {
          InitMyCtrl();
        }
        // While the access dialog is open, its grids and their dynamically created checkboxes must
        // be built again on each postback, or ASP.NET has no control to raise CheckedChanged for;
        // the status id comes from textStatusIDH, set by btnAccess_Clicked.
        if (dialogSelUserAccess.WindowState != Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden)
        {
            InitUserGroupList(textStatusIDH.Text); 
        } 
    }
    /// <summary>
    /// Runs only on the first request and relies on the application entries "apprequestterm" and
    /// "appuserterm" being set, because ToString is called on them.
    /// </summary>
    private void InitMyCtrl()
    {
        lbTTL.Text = "Manage " + Application["apprequestterm"].ToString() + " Status";
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogInfo.Header.CaptionText = "Edit Status";
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogSelUserAccess.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        tabAccess.Tabs[0].Text = "Select " + Application["appuserterm"];
        tabAccess.Tabs[1].Text = "Select " + Application["appuserterm"] + " Group";
        Control objEmptyLabel = ((Control)(dgRequestStatus.EmptyRowsTemplateContainer)).FindControl("LabelNoRecord");
        if (objEmptyLabel != null)
            ((Label)objEmptyLabel).Text = "No "+ Application["apprequestterm"]  +" Status"; 
        textFieldColor.Style.Add("background-color", "#FFFFFF");
        textFieldColor.Style.Add("color", "#FFFFFF"); 
        textFieldColor.Text = "#FFFFFF";
        // On-status values 0, 1 and 2 match the onsuspend numbers that btnUpdate_Click saves and
        // the names GetStatusName returns.
        ddOnStatus.Items.Clear();
        Infragistics.Web.UI.ListControls.DropDownItem ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("Continue","0");
        ddOnStatus.Items.Add(ddItem);
        ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("Suspend", "1");
        ddOnStatus.Items.Add(ddItem);
        ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("Closed", "2");
        ddOnStatus.Items.Add(ddItem);
        ddOnStatus.SelectedValue = "0";

        // Change-status value "0" with blank text means no automatic rule; "1" and "2" are the
        // rule choices stored in sys_changestatus.
        ddchangeStatus.Items.Clear();
        ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("", "0");
        ddchangeStatus.Items.Add(ddItem);
        ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("Open Date", "1");
        ddchangeStatus.Items.Add(ddItem);
        ddItem = new Infragistics.Web.UI.ListControls.DropDownItem("Current Status", "2");
        ddchangeStatus.Items.Add(ddItem);
        ddchangeStatus.SelectedValue = "0";
        // With no rule chosen, the days, solution and closed-by boxes are emptied and locked.
        if (ddchangeStatus.SelectedValue == "0")
        {
            txtNoOfDays.Enabled = false;
            txtSolution.Enabled = false;
            txtClosedby.Enabled = false;
            txtNoOfDays.Text = "";
            txtSolution.Text = "";
            txtClosedby.Text = "";
        }
         
        dgUserList.Columns[0].Header.Text = Application["appuserterm"].ToString();
        dgGrpList.Columns[0].Header.Text = Application["appuserterm"].ToString() + " Group";
        LayUtil.SetFont(this.form1, Application);
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Hooked in OnInit so the handler is in place before the grid binds in Page_Load.
        dgRequestStatus.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }
     void dg_InitializeRow(object sender, RowEventArgs e)
     {
         // Applies the font settings to the whole form again each time a status row is
         // initialized.
         LayUtil.SetFont(this.form1, Application);
     }
    private void UpdateList()
    {
        dgRequestStatus.ClearDataSource(); 
        // The empty string is passed as the filter argument of GetReqStatusList.
        ds = LibReqStatusDA.GetReqStatusList("");
        dgRequestStatus.DataSource = ds;
        dgRequestStatus.DataBind();       
    }
    /// <summary>
    /// Maps the stored on-status code to its label: "1" gives "Suspend", "2" gives "Closed", and
    /// "0" or any other value gives "Continue".
    /// </summary>
    public String GetStatusName(object obj)
    {
        String intVal = obj.ToString();
        String cName = "Continue";
        switch (intVal)
        {
            case "0":
                cName = "Continue";
                break;
            case "1":
                cName = "Suspend";
                break;
            case "2":
                cName = "Closed";
                break; 
            default:
                cName = "Continue";
                break;
        }
        return cName; 
    } 
    /// <summary>
    /// Loads the status named by the link's CommandArgument into the edit dialog and sets textOP to
    /// "Update", so that btnUpdate_Click updates this row. The code reads only the first row of the
    /// first table.
    /// </summary>
    protected void btnEditPre_Clicked(object sender, EventArgs e)
    {
        lbMSG.Text = "";
        LinkButton thisButton = (LinkButton)sender;
        String strStatusId = thisButton.CommandArgument;
        this.textStatusIDH.Text = strStatusId;
        DataSet ds = LibReqStatusDA.GetReqStatusById(strStatusId);

        DataRow theRow = ds.Tables[0].Rows[0];
        textStatus.Text = theRow["sys_status"].ToString();
        ddOnStatus.SelectedValue = theRow["sys_suspend"].ToString();
        // Id "0" is the status that btnDel_Click calls the default closed status; here its name
        // and on-status are locked.
        if (strStatusId == "0")
        {
            textStatus.ReadOnly = true;
            ddOnStatus.Enabled = false;
        }
        else
        {
            textStatus.ReadOnly = false;
            ddOnStatus.Enabled = true;
        }
        lblchgstatus.Visible = true;
        ddchangeStatus.Visible = true;
        ddchangeStatus.SelectedValue = "0";
        txtNoOfDays.Text = "";
        txtSolution.Text = "";
        txtClosedby.Text = "";
        // sys_changestatus holds five dash-separated parts:
        // days-itemtext-selectedvalue-closedby-solution, e.g. "30-Open Date-1-admin-Done" gives
        // days 30, rule value 1, closed-by "admin", solution "Done". Index 2 carries the rule
        // value; a dash typed inside days shifts the parts. The closed-by text is saved with "%"
        // and "-" written as "%25" and "%2D", and the solution keeps any dashes it contains.
        if (theRow["sys_changestatus"].ToString() != "" && theRow["sys_changestatus"].ToString() != "NULL")
        {
            string ds1 = theRow["sys_changestatus"].ToString();
            // Contains here is the LINQ character test on the string, and a value without any dash
            // leaves the rule fields as cleared above.
            if (ds1.Contains('-'))
            {
                string[] changestatus = ds1.Split(new char[] { '-' }, 5);
                ddchangeStatus.SelectedValue = changestatus[2];
                txtNoOfDays.Text = changestatus[0];
                txtClosedby.Text = changestatus[3].Replace("%2D", "-").Replace("%25", "%");
                txtSolution.Text = changestatus[4];

                // Fields are editable only when a rule was stored; value "0" locks them.
                if (ddchangeStatus.SelectedValue == "0")
                {
                    txtNoOfDays.Enabled = false;
                    txtSolution.Enabled = false;
                    txtClosedby.Enabled = false;
                }
                else
                {
                    txtNoOfDays.Enabled = true;
                    txtSolution.Enabled = true;
                    txtClosedby.Enabled = true;
                }
            }
        }
        lblNoOfDays.Visible = true;
        txtNoOfDays.Visible = true;
        lblSolution.Visible = true;
        txtSolution.Visible = true;
        lblClosedby.Visible = true;
        txtClosedby.Visible = true;
        // For id "0" this runs after the parse above, so the rule fields stay locked even if a
        // rule is stored.
        if (strStatusId == "0")
        {
            txtNoOfDays.Enabled = false;
            txtSolution.Enabled = false;
            txtClosedby.Enabled = false; 
        }
        ddAllowUser.SelectedValue = theRow["sys_allowenduser"].ToString();
        ddForceColor.SelectedValue = theRow["sys_statusforcecolor"].ToString();  


        // The same color is set as background and text color, so the box shows a swatch and its
        // hex text can't be seen, while Text still carries the value that btnUpdate_Click saves.
        String cValue = theRow["sys_statuscolor"].ToString();
        textFieldColor.Style.Add("background-color", cValue);
        textFieldColor.Style.Add("color", cValue);
        textFieldColor.Text = cValue;
        cpField.SelectedColor = LayUtil.GetColorFrmStr(cValue);

        textOP.Text = "Update";
        dialogInfo.Header.CaptionText = "Edit Status"; 
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    } 
    /// <summary>
    /// Changing the rule choice clears the three rule fields and unlocks them only for a rule other
    /// than "0". The swatch style is set again from the hex text so the color shown stays after the
    /// postback.
    /// </summary>
    protected void ddchangeStatus_selectionchange(Object sender, Infragistics.Web.UI.ListControls.DropDownSelectionChangedEventArgs e)
    {
        txtNoOfDays.Text="";
        txtSolution.Text="";
        txtClosedby.Text=""; 
        textFieldColor.Style.Add("background-color", textFieldColor.Text);
        textFieldColor.Style.Add("color", textFieldColor.Text);
        textFieldColor.Text = textFieldColor.Text;
        cpField.SelectedColor = LayUtil.GetColorFrmStr(textFieldColor.Text);
        if (ddchangeStatus.SelectedValue=="0")
        {
            txtNoOfDays.Enabled = false;
            txtSolution.Enabled = false;
            txtClosedby.Enabled = false; 
        } 
        else
        {
            txtNoOfDays.Enabled = true;
            txtSolution.Enabled = true;
            txtClosedby.Enabled = true;
        }
    }
    // The closed-by text as the rule stores it: "%" and "-" written as "%25" and "%2D", so that a dash in it
    // does not shift the rule's dash-separated parts (btnEditPre_Clicked reads it back).
    private string StoredClosedBy()
    {
        // For example "a-b%" becomes "a%2Db%25"; "%" is replaced first so the "%" added for a dash
        // is not encoded a second time.
        return txtClosedby.Text.Replace("%", "%25").Replace("-", "%2D");
    }

    /// <summary>
    /// Shows strMsg in the centered message dialog.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg1.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    
    }
    protected void btnAddPre_Click(object sender, ImageClickEventArgs e)
    {
    } 
    /// <summary>
    /// Saves the edit dialog. It adds a status or updates one according to textOP, then closes the
    /// dialogs and rebinds the grid. An empty name, a duplicate name, or a days value that fails
    /// the range check stops the save with a message and leaves the dialog open.
    /// </summary>
    protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        if (textStatus.Text == "")
        {
            lbMSG.Text = "Status cannot be empty";
            return;
        }
        string op = textOP.Text;
        string statusid = textStatusIDH.Text;
        string status = textStatus.Text;

        int onsuspend = 0;
        int allowenduser = 0;
        int forcecolor = 0;
        // Maps the on-status dropdown to 0, 1 or 2; any other value counts as 0 (Continue).
        if (ddOnStatus.SelectedValue == "1")
            onsuspend = 1;
        else if (ddOnStatus.SelectedValue == "2")
            onsuspend = 2;

        if (ddAllowUser.SelectedValue == "1")
            allowenduser = 1;

        if (ddForceColor.SelectedValue == "1")
            forcecolor = 1;

        // A status set to Closed (2) is stored as not enabled; Continue and Suspend are stored as
        // enabled.
        int isenabled = 1;
        if(onsuspend == 2){
            isenabled = 0;
        }

        string fieldColor = textFieldColor.Text;
        DataSet ds;
        // Days are checked only when a rule is chosen; with value "0", whatever the rule fields
        // hold is still written into the rule string.
        if (ddchangeStatus.SelectedValue!="0")
         {
                if (!LayUtil.IsRangeNumeric(txtNoOfDays.Text))
                    {
                        ShowMsg("You must enter days in between 0 to 999 ");
                    } 
                    else
                    {
                if (op == "Add")
            {
                // A new name that CheckExist reports as present is refused before any insert.
                if (LibReqStatusDA.CheckExist(status))
                {
                    lbMSG.Text = "'" + status + "' already exists.";
                    return;
                }

                // Builds the rule string from days, the selected item, the rule value, the encoded
                // closed-by text and the solution. For example days 30, value 1, closed-by "a-b"
                // and solution "Done" give 30, the item, 1, a%2Db and Done joined by dashes.
                LibReqStatusDA.InsertStatus(textStatus.Text, onsuspend, allowenduser, forcecolor, fieldColor, isenabled, "False", txtNoOfDays.Text + "-" + ddchangeStatus.SelectedItem + "-" + ddchangeStatus.SelectedValue + "-" + StoredClosedBy() + "-" + txtSolution.Text);
            }

            
            else if (op == "Update")
            {
                // The stored row is read again so the name is checked for duplicates only when it
                // changed; keeping the same name would otherwise match the row itself.
                ds = LibReqStatusDA.GetReqStatusById(statusid);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["sys_status"].ToString() != status)
                    {
                        if (LibReqStatusDA.CheckExist(status))
                        {
                            lbMSG.Text = "'" + status + "' already exists.";
                            return;
                        }
                    }
                }
                else
                {
                    // The row for statusid was not found, so nothing is written.
                    lbMSG.Text = "Failed to save.";
                    return;
                }
                if (txtNoOfDays.Text == "")
                { txtNoOfDays.Text = ""; } 
                if (txtSolution.Text == "")
                { txtSolution.Text = ""; } 
                LibReqStatusDA.UpdateStatusById(statusid, textStatus.Text, onsuspend, allowenduser, forcecolor, fieldColor, isenabled, txtNoOfDays.Text + "-" + ddchangeStatus.SelectedItem + "-" + ddchangeStatus.SelectedValue+ "-" + StoredClosedBy() + "-" + txtSolution.Text );
            }
                        txtNoOfDays.Enabled = false;

                        txtSolution.Enabled = false; 
                        // Reached only after a passing days check; an op other than "Add" or
                        // "Update" writes nothing but still closes the dialog.
                        UpdatePage();
                    }
        }
        else
        { 

            // Same add and update steps as above, without the days check.
            if (op == "Add")
            {
                if (LibReqStatusDA.CheckExist(status))
                {
                    lbMSG.Text = "'" + status + "' already exists.";
                    return;
                }

                LibReqStatusDA.InsertStatus(textStatus.Text, onsuspend, allowenduser, forcecolor, fieldColor, isenabled, "False", txtNoOfDays.Text + "-" + ddchangeStatus.SelectedItem + "-" + ddchangeStatus.SelectedValue+ "-" + StoredClosedBy() + "-" + txtSolution.Text );
            }

            
            else if (op == "Update")
            {
                ds = LibReqStatusDA.GetReqStatusById(statusid);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["sys_status"].ToString() != status)
                    {
                        if (LibReqStatusDA.CheckExist(status))
                        {
                            lbMSG.Text = "'" + status + "' already exists.";
                            return;
                        }
                    }
                }
                else
                {
                    lbMSG.Text = "Failed to save.";
                    return;
                }
                LibReqStatusDA.UpdateStatusById(statusid, textStatus.Text, onsuspend, allowenduser, forcecolor, fieldColor, isenabled, txtNoOfDays.Text + "-" + ddchangeStatus.SelectedItem + "-" + ddchangeStatus.SelectedValue + "-" + StoredClosedBy() + "-" + txtSolution.Text);
            }
            txtNoOfDays.Enabled = false;
            txtSolution.Enabled = false;
            UpdatePage();
        }
    }
    /// <summary>
    /// Hides the edit and delete dialogs and rebinds the grid so it shows the saved change.
    /// </summary>
    private void UpdatePage()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateList();
    }
    protected void btnClose_Click(object sender, ImageClickEventArgs e)
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }

    protected void btnDelClose_Click(object sender, ImageClickEventArgs e)
    {
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }

    /// <summary>
    /// Deletes the status whose id is in textStatusIDH, set by btnDelPre_Clicked. It refuses id
    /// "0", the status named by the "appdefaultstatus" setting, and any status still used by
    /// requests. Each refusal leaves the confirm dialog open with the reason.
    /// </summary>
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        String strStatusId = textStatusIDH.Text;  
        if(strStatusId == "0")
        {
            lbDelMSG.Text="This is the default closed status which cannot be deleted."; 
        }       
        else if(strStatusId == SysDA.GetSettingValue("appdefaultstatus", Application))
        { 
            lbDelMSG.Text = "This is currently the default status. Please modify the default status before deletion in ";
            hlChgDef.Visible = true;
            // The link sends the user to the request settings page to choose another default
            // status.
            hlChgDef.NavigateUrl = "javascript:Navto('GeneralSettings','SysReq.aspx');";
            hlChgDef.Text = Application["apprequestterm"] + " Settings.";
        }
        else{
        // CheckDependant gives the number of requests using this status; for example 3 shows "is
        // against 3" followed by the plural request term.
        int iDepNo = LibReqStatusDA.CheckDependant(strStatusId);
        if (iDepNo > 0)
        {
             lbDelMSG.Text = "The " + Application["apprequestterm"] + " Status is against " + iDepNo.ToString() + " " + Application["apprequestterm"] + "s";
        }
        else
        {
           // The status's deny entries are deleted first, then the status itself.
           LibReqStatusDA.DeleteStatusDeny(strStatusId);
           LibReqStatusDA.DeleteStatus(strStatusId);
           dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
           UpdatePage();
        }
        }
    }
    /// <summary>
    /// Opens the access dialog for the status in the button's CommandArgument. It stores the id in
    /// textStatusIDH, which Page_Load reads to rebuild the grids while the dialog stays open.
    /// </summary>
    protected void btnAccess_Clicked(object sender, ImageClickEventArgs e)
    {
        ImageButton thisButton = (ImageButton)sender;
        String strStatusId = thisButton.CommandArgument;
        this.textStatusIDH.Text = strStatusId;
        InitUserGroupList(strStatusId);
        dialogSelUserAccess.Header.CaptionText = Application["apprequestterm"] + " Status Access Control";

        dialogSelUserAccess.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }
    /// <summary>
    /// Opens the delete confirmation for the status in the button's CommandArgument and resets the
    /// message to black text.
    /// </summary>
    protected void btnDelPre_Clicked(object sender, ImageClickEventArgs e)
    {
        ImageButton thisButton = (ImageButton)sender;
        int strStatusId = int.Parse(thisButton.CommandArgument);

        // The id given to the delete prompt is kept in textOP.TabIndex, cast to short, and in
        // textStatusIDH, which btnDel_Click reads.
        this.textOP.TabIndex = (short)strStatusId;
        this.textStatusIDH.Text = strStatusId.ToString();
        dialogDelConfirm.Header.CaptionText = "Please Confirm";
        lbDelMSG.ForeColor = System.Drawing.Color.FromName("Black");
        lbDelMSG.Text = "Do you wish to delete this " + Application["apprequestterm"] + " status";
        this.dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    /// <summary>
    /// Rebuilds both deny sets from GetStatusDeny, then rebinds the user and group grids. A deny
    /// row may name a user, a group or both, and blank names are skipped. The template columns are
    /// set before binding so each checkbox is made for strStatusId.
    /// </summary>
    private void InitUserGroupList(String strStatusId)
    {
        htUser = new Hashtable();
        htUserGrp = new Hashtable();

        DataTable dtStatusDeny = LibReqStatusDA.GetStatusDeny(strStatusId);
        if (dtStatusDeny != null && dtStatusDeny.Rows.Count > 0)
        {
            foreach (DataRow theRow in dtStatusDeny.Rows)
            {
                String strUsername = theRow["sys_username"].ToString().Trim();
                String strUserGrp = theRow["sys_analgroup"].ToString().Trim();
                if (strUsername != "")
                {
                    htUser[strUsername] = "true";
                }
                if (strUserGrp != "")
                {
                    htUserGrp[strUserGrp] = "true";
                }
            }
        }
        DataSet ds = UserDA.GetUsers();
        CreateUserColumns(strStatusId);
        dgUserList.DataSource = ds;
        dgUserList.DataBind();

        DataSet dsGrp = UserDA.GetAnaGroup();
        CreateGrpColumns(strStatusId);
        dgGrpList.DataSource = dsGrp;
        dgGrpList.DataBind();
    }
    /// <summary>
    /// Adds the "Allow" template column only if it is missing. The template is replaced on each
    /// call so the checkboxes act on the current status id.
    /// </summary>
    private void CreateUserColumns(String strStatusId)
    {
        Infragistics.Web.UI.GridControls.TemplateDataField tFld = (Infragistics.Web.UI.GridControls.TemplateDataField)dgUserList.Columns["Allow"];
        if (tFld == null)
        {
            Infragistics.Web.UI.GridControls.TemplateDataField columnTBAC = new Infragistics.Web.UI.GridControls.TemplateDataField();
            columnTBAC.Key = "Allow";
            columnTBAC.Header.Text = "Allow";
            dgUserList.Columns.Add(columnTBAC);
        }

        tFld = (Infragistics.Web.UI.GridControls.TemplateDataField)dgUserList.Columns["Allow"];
        tFld.ItemTemplate = new CheckUserTemplate(this, strStatusId);
        tFld.Width = new Unit("40%"); 
    }
    private void CreateGrpColumns(String strStatusId)
    {
        Infragistics.Web.UI.GridControls.TemplateDataField tFld = (Infragistics.Web.UI.GridControls.TemplateDataField)dgGrpList.Columns["Allow"];
        if (tFld == null)
        {
            Infragistics.Web.UI.GridControls.TemplateDataField columnTBAC = new Infragistics.Web.UI.GridControls.TemplateDataField();
            columnTBAC.Key = "Allow";
            columnTBAC.Header.Text = "Allow";
            dgGrpList.Columns.Add(columnTBAC);
        }

        tFld = (Infragistics.Web.UI.GridControls.TemplateDataField)dgGrpList.Columns["Allow"];
        tFld.ItemTemplate = new CheckGrpTemplate(this, strStatusId);
        tFld.Width = new Unit("40%");
    }
    /// <summary>
    /// Builds one auto-posting checkbox per user row for the status it was created with; it reads
    /// and changes the page's htUser.
    /// </summary>
    private class CheckUserTemplate : ITemplate
    {
        private Admin_LibReqStatus ParentPage;
        private String strStatusId;

        public CheckUserTemplate(Admin_LibReqStatus pPage, String strId)
        {
            ParentPage = pPage;
            strStatusId = strId;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            // Assumes the grid is bound to rows with a sys_username column; rows with an empty
            // username get no checkbox.
            String strUserId = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)(container)).DataItem)["sys_username"].ToString();

            if (strUserId != "")
            {
                CheckBox ckBtn = new CheckBox();
                ckBtn.Checked = (IsAllow(strUserId));
                // The username is the checkbox ID, so the same control can be found again when the
                // grid is rebuilt on postback, and the "User" attribute passes the name to the
                // handler.
                ckBtn.ID = strUserId;
                ckBtn.AutoPostBack = true;
                ckBtn.Attributes.Add("User", strUserId);
                ckBtn.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);


                container.Controls.Add(ckBtn);
            }
        }
        /// <summary>
        /// Returns false only when the user is in the deny set with "true"; for example a user with
        /// a deny row shows unchecked, and every other user shows checked.
        /// </summary>
        private Boolean IsAllow(String strUser)
        {
            if (ParentPage.htUser[strUser] != null && ParentPage.htUser[strUser].ToString() == "true")
                return false;
            else
                return true;
        }
        /// <summary>
        /// Checked means allowed: checking removes the user's deny entry in the database and in
        /// htUser, and unchecking adds one. The grids are then rebuilt so they show the stored
        /// state.
        /// </summary>
        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox theBtn = (CheckBox)sender;
            String strUsername = theBtn.Attributes["User"].ToString();
            if (theBtn.Checked == true)
            {
                LibReqStatusDA.RmUserFromStatusDeny(strStatusId, strUsername);
                if (ParentPage.htUser[strUsername] != null)
                {
                    ParentPage.htUser.Remove(strUsername);
                }
            }
            else
            {
                LibReqStatusDA.AddUser2StatusDeny(strStatusId, strUsername);
                ParentPage.htUser[strUsername] = "true";
            }
            ParentPage.InitUserGroupList(strStatusId); 
        }
    }
    /// <summary>
    /// Works the same way as CheckUserTemplate, but for group rows keyed by sys_analgroup, with the
    /// "Grp" attribute and htUserGrp.
    /// </summary>
    private class CheckGrpTemplate : ITemplate
    {
        private Admin_LibReqStatus ParentPage;
        private String strStatusId;

        public CheckGrpTemplate(Admin_LibReqStatus pPage, String strId)
        {
            ParentPage = pPage;
            strStatusId = strId;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            String strUserGrp = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)(container)).DataItem)["sys_analgroup"].ToString();

            if (strUserGrp != "")
            {
                CheckBox ckBtn = new CheckBox();
                ckBtn.Checked = (IsAllow(strUserGrp));
                ckBtn.ID = strUserGrp;
                ckBtn.AutoPostBack = true;
                ckBtn.Attributes.Add("Grp", strUserGrp);
                ckBtn.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);


                container.Controls.Add(ckBtn);
            }
        }
        /// <summary>
        /// Returns false only for a group held in htUserGrp as "true", so denied groups show
        /// unchecked.
        /// </summary>
        private Boolean IsAllow(String strGrp)
        {
            if (ParentPage.htUserGrp[strGrp] != null && ParentPage.htUserGrp[strGrp].ToString() == "true")
                return false;
            else
                return true;
        }
        /// <summary>
        /// Checking removes the group's deny entry and unchecking adds one, in both the database
        /// and htUserGrp, and then the grids are rebuilt.
        /// </summary>
        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox theBtn = (CheckBox)sender;
            String strUserGrp = theBtn.Attributes["Grp"].ToString();
            if (theBtn.Checked == true)
            {
                LibReqStatusDA.RmGrpFromStatusDeny(strStatusId, strUserGrp);
                if (ParentPage.htUserGrp[strUserGrp] != null)
                {
                    ParentPage.htUserGrp.Remove(strUserGrp);
                }
            }
            else
            {
                LibReqStatusDA.AddGrp2StatusDeny(strStatusId, strUserGrp);
                ParentPage.htUserGrp[strUserGrp] = "true";
            }
            ParentPage.InitUserGroupList(strStatusId);
        }
    }
}
