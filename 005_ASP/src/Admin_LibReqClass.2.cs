/*
 * Manages request classes: it lists them, adds and edits them, deletes them, and sets which
 * request types each class excludes. Page_Load rebinds the grid from LibReqClassBR on every
 * request, so the shared ds field is current when a button handler runs later in the same request.
 * On the first load it also sets captions and hides every dialog. Opening a class stores its name
 * in textCurrClassH, and the update, delete and request-type handlers all read that name back.
 * Request types appear as a tri-state tree built recursively from the stored exclusions in
 * htTypeClass, and saving walks the tree to rewrite those exclusions.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.NavigationControls;
public partial class Admin_LibReqClass : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Class list from the most recent UpdateList call; btnDeleteClass_Clicked reads it to offer
    /// alternative classes, with column 0 as the class name and column 1 as its display text.
    /// </summary>
    public DataSet ds;
    /// <summary>
    /// Request types excluded for the class being edited, keyed by column 0 of
    /// GetRequestTypeExclude. It is filled only in btnClassRequestTypes_Click, right before
    /// LoadSubTree reads it, and is not kept across postbacks.
    /// </summary>
    public Hashtable htTypeClass;
    /// <summary>
    /// Number of requests using the class, as set by the last delete attempt.
    /// </summary>
    public int nRequest;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs before anything else so that a non-admin session is handled before any data loads.
        LayUtil.CheckLoginAdmin(Session, Response);

        // Rebinds on postbacks too, because the grid and ds must be filled before the click
        // handlers run after Page_Load.
        UpdateList();
        if (!IsPostBack)
        {
            InitCtrl();
            // Every dialog starts hidden; the handlers open them one at a time by setting
            // WindowState to Normal.
            HideDialog();
        }
    }

    private void UpdateList()
    {
        // Clears the old source first so the grid binds only the freshly fetched DataSet.
        dgRequestClass.ClearDataSource();
        ds = LibReqClassBR.GetReqClassList();
        dgRequestClass.DataSource = ds;
        dgRequestClass.DataBind();
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        //Register the event-handling method for the
        //InitializeRow server event of the WebDataGrid control.
        this.dgRequestClass.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }
    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        // Font settings are applied again each time the grid initializes a row.
        LayUtil.SetFont(form1, Application);
    }

    private void InitCtrl()
    {
        lbTTL.Text = "Manage " + Application["apprequestterm"].ToString() + " Class";
        lbAdd2NewEndUser.Text = "Add To New " + Application["appenduserterm"].ToString();
        lbAdd2NewUser.Text = "Add To New " + Application["appuserterm"].ToString();
        lbClose.Text = "Close " + Application["apprequestterm"].ToString() + " when " + Application["appactionterm"].ToString() + "s Complete";
        lbFrmGen.Text = "Dynamic Form Generator";
        // Column index 2 of the grid shows the request type, so its header takes the configurable
        // term.
        dgRequestClass.Columns[2].Header.Text = Application["apprequesttypeterm"].ToString();

        dialogInfo.Header.CaptionText = Application["apprequestterm"].ToString() + " Class Properties";
        dialogRequestTypes.Header.CaptionText = Application["apprequesttypeterm"].ToString();
        dialogReqSelClass.Header.CaptionText = "Select Alternative " + Application["apprequestterm"] + " Class";

        lbBeforeDel.Text = "The " + Application["apprequestterm"] + " Class is against " + Application["apprequestterm"] + "s or Templates";
        lbBeforeDel2.Text = "You may delete the " + Application["apprequestterm"] + " Class if you opt to switch those requests using it to";

        lblCForms.Text = "Create Forms";
        lblAnal.Text = "Analyst";
        lblEuser.Text = "End User";
        lblSpawn.Text = "Spawn";

        //customize the name of the no-record label
        Control ctrl = (Control)dgRequestClass.EmptyRowsTemplateContainer.FindControl("LabelNoRecord");
        // The label exists only in the grid's empty-rows template, so the lookup can return null.
        if (ctrl != null)
        {
            Label lb = (Label)ctrl;
            lb.Text = "No " + Application["apprequestterm"] + " Class";
        }
        LayUtil.SetFont(form1, Application);
    }

    protected void btnDeleteClass_Clicked(object sender, ImageClickEventArgs e)
    {
        string strDeleteClass = textCurrClassH.Text;

        // The "(Default)" class is never deleted; the confirm dialog closes and the not-allowed
        // dialog opens instead.
        if (strDeleteClass == "(Default)")
        {
            dialogConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            dialogDefNot.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;

            return;
        }

        nRequest = LibReqClassBR.GetClassRequestCount(strDeleteClass);
        // A class no request uses is deleted at once. Otherwise the user must pick a replacement
        // class before deletion.
        if (nRequest == 0)
        {
            LibReqClassBR.DeleteClass(strDeleteClass);

            dialogConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            UpdateList();
        }
        else
        {
            //show alt class dialog
            listRequestClass.Items.Clear();
            // Relies on ds having been refreshed by Page_Load during this request, and leaves out
            // the class being deleted from the choices.
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string strClass = dr[0].ToString();
                if (strClass != strDeleteClass)
                {
                    Infragistics.Web.UI.ListControls.DropDownItem ddi = new Infragistics.Web.UI.ListControls.DropDownItem(dr[1].ToString());
                    ddi.Value = dr[0].ToString();
                    listRequestClass.Items.Add(ddi);
                }
            }
            // When no other class exists, the list stays empty and has no selection, and
            // btnReplaceDelete_Click then returns without deleting.
            if (listRequestClass.Items.Count > 0) listRequestClass.SelectedItemIndex = 0;

            dialogConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            dialogReqSelClass.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        }
    }

    protected void btnReplaceDelete_Click(object sender, ImageClickEventArgs e)
    {
        // Nothing is deleted unless a replacement class is selected.
        if (listRequestClass.SelectedValue == "") return;

        string strReplaceClass = listRequestClass.SelectedValue;
        string strDeleteClass = textCurrClassH.Text;
        // The two-argument overload receives the class to remove and the class that takes its
        // place.
        LibReqClassBR.DeleteClass(strDeleteClass, strReplaceClass);

        // Hides every dialog and rebinds the grid.
        UpdatePage();
    }

    protected void chk_OnChkFrmChange(object sender, EventArgs e)
    {
        //only show if dynamic is on
        if (chkFrmGen.Checked)
        {
            lblOnlyFrm.Text = "Only Show Dynamic Form";
            lblOnlyFrm.Visible = true;
            chkOnlyFrm.Visible = true;
            chkOnlyFrm.Checked = true;

            chkAnal.Checked = false;
            chkSpawn.Checked = false;
        }
        if (!chkFrmGen.Checked)
        {
            chkFrmGen.Checked = false;
            lblOnlyFrm.Visible = false;
            chkOnlyFrm.Visible = false;
            chkOnlyFrm.Checked = false;
        }
    }

    protected void btnEditPre_Clicked(object sender, EventArgs e)
    {
        LinkButton linkEditPre = (LinkButton)sender;
        string strClassName = linkEditPre.CommandArgument;

        textCurrClassH.Text = strClassName;

        // Reads straight from LibReqClassDA rather than LibReqClassBR. If no row is found, the
        // dialog stays closed and no field changes.
        DataSet ds = LibReqClassDA.GetReqClass(strClassName);
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return;

        textClass.Text = strClassName;
        // The default class cannot be renamed, so its name box is read-only.
        if (strClassName == "(Default)")
        {
            textClass.ReadOnly = true;
        }
        else textClass.ReadOnly = false;

        textDesc.Text = ds.Tables[0].Rows[0]["sys_requestclass_desc"].ToString();
        txtRplEmail.Text = ds.Tables[0].Rows[0]["sys_replyemail"].ToString();

        // Every flag column is stored as text, and only the value "1" counts as set.
        if (ds.Tables[0].Rows[0]["sys_requestclass_newuser"].ToString() == "1")
        {
            chkNewUser.Checked = true;
        }
        else chkNewUser.Checked = false;

        if (ds.Tables[0].Rows[0]["sys_requestclass_neweuser"].ToString() == "1")
        {
            chkNewEndUser.Checked = true;
        }
        else chkNewEndUser.Checked = false;

        if (ds.Tables[0].Rows[0]["sys_requestclass_closeontaskscomplete"].ToString() == "1")
        {
            chkComplete.Checked = true;
        }
        else chkComplete.Checked = false;

        if (ds.Tables[0].Rows[0]["sys_formgenerator"].ToString() == "1")
        {
            chkFrmGen.Checked = true;
            lblOnlyFrm.Text = "Only Show Dynamic Form";
            lblOnlyFrm.Visible = true;
            chkOnlyFrm.Visible = true;
        }
        else
        {
            chkFrmGen.Checked = false;
            chkOnlyFrm.Checked = false;
        }
        // Runs after the form-generator block. A row with sys_allrequestclass "1" therefore ends
        // with the "only" box checked and visible, even when the form generator is off.
        if (ds.Tables[0].Rows[0]["sys_allrequestclass"].ToString() == "1")
        {
            chkOnlyFrm.Checked = true;
            lblOnlyFrm.Text = "Only Show Dynamic Form";
            lblOnlyFrm.Visible = true;
            chkOnlyFrm.Visible = true;
        }
        if (ds.Tables[0].Rows[0]["sys_requestanalclass"].ToString() == "1")
        {
            chkAnal.Checked = true;
        }
        else chkAnal.Checked = false;

        if (ds.Tables[0].Rows[0]["sys_requesteuserclass"].ToString() == "1")
        {
            chkEuser.Checked = true;
        }
        else chkEuser.Checked = false;

        if (ds.Tables[0].Rows[0]["sys_requestspawnclass"].ToString() == "1")
        {
            chkSpawn.Checked = true;
        }
        else chkSpawn.Checked = false;

        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        // An empty textCurrClassH means a new class is being added. Otherwise it holds the name
        // the edited class had when the dialog opened.
        string strOldClassName = textCurrClassH.Text;
        string strClassName = textClass.Text;
        string strDesc = textDesc.Text;
        string strReply = txtRplEmail.Text;
        int nNewUser = 0;
        int nNewEndUser = 0;
        int nClose = 0;
        // Analyst, End User and Spawn start at 1 and are cleared below when unchecked. The other
        // flags start at 0 and are set when checked, so each value matches its checkbox.
        int nAnal = 1;
        int nEuser = 1;
        int nSpawn = 1;
        int nFrmGen = 0;
        int nOnlyFrm = 0;

        //check if every character in new class is AlphaNumeric or is ( or )
        if (!LayUtil.IsValidName(strClassName.Replace("(", "").Replace(")", "")))
        {
            dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            ShowMsg("Name can only consist of Characters and Numbers.");
            return;
        }

        if (chkNewUser.Checked) nNewUser = 1;
        if (chkNewEndUser.Checked) nNewEndUser = 1;
        if (chkComplete.Checked) nClose = 1;
        if (chkFrmGen.Checked) nFrmGen = 1;
        if (chkOnlyFrm.Checked) nOnlyFrm = 1;

        if (!chkAnal.Checked) nAnal = 0;
        if (!chkEuser.Checked) nEuser = 0;
        if (!chkSpawn.Checked) nSpawn = 0;

        if (strOldClassName == "")
        {
            //add new one
            if (LibReqClassBR.ReqClassExist(strClassName))
            {
                // On a duplicate name the property dialog stays open and shows the error inline.
                lbErrorMsg.Text = Application["apprequestterm"] + " Class '" + strClassName + "' already exists!";
                return;
            }

            LibReqClassBR.InsertClass(strClassName, strDesc, nNewUser, nNewEndUser, nClose, nAnal, nEuser, nSpawn, nFrmGen, nOnlyFrm, strReply);
        }
        else
        {
            // A rename goes through UpdateClassChangeClass with both names, and only after
            // confirming that the new name is free. Keeping the same name skips the duplicate
            // check.
            if (strOldClassName != strClassName)
            {
                if (LibReqClassBR.ReqClassExist(strClassName))
                {
                    lbErrorMsg.Text = Application["apprequestterm"] + " Class '" + strClassName + "' already exists!";
                    return;
                }
                LibReqClassBR.UpdateClassChangeClass(strOldClassName, strClassName, strDesc, nNewUser, nNewEndUser, nClose, nAnal, nEuser, nSpawn, nFrmGen, nOnlyFrm, strReply);
            }
            else
            {
                LibReqClassBR.UpdateClassSameClass(strClassName, strDesc, nNewUser, nNewEndUser, nClose, nAnal, nEuser, nSpawn, nFrmGen, nOnlyFrm, strReply);
            }
        }

        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateList();
    }

    protected void btnClassRequestTypes_Click(object sender, ImageClickEventArgs e)
    {
        ImageButton linkEditPre = (ImageButton)sender;
        string strClassName = linkEditPre.CommandArgument;

        textCurrClassH.Text = strClassName;

        // Each row maps a request type to a second value. A duplicate key in column 0 makes
        // Hashtable.Add throw.
        DataSet ds = LibReqClassBR.GetRequestTypeExclude(strClassName);
        htTypeClass = new Hashtable();
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
                htTypeClass.Add(dr[0].ToString(), dr[1].ToString());
        }

        // The tree must be built after htTypeClass is filled, because LoadSubTree reads it.
        LoadClassTypesTree();

        dialogRequestTypes.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    private void LoadClassTypesTree()
    {
        treeRequestTypes.Nodes.Clear();

        // An empty parent returns the top-level types, whose full names are used as node text.
        DataSet dsOrg = LibReqClassBR.GetRequestTypeNodes("");

        foreach (DataRow drOrg in dsOrg.Tables[0].Rows)
        {
            DataTreeNode treeNode = new DataTreeNode();
            treeNode.Text = drOrg[0].ToString();
            treeRequestTypes.Nodes.Add(treeNode);

            LoadSubTree(treeNode.Text, treeNode, false);
        }

    }

    /// <summary>
    /// Builds the children of pNode and sets its check state. It returns 0 for unchecked, 1 for
    /// partial and 2 for checked. bAllZero, bOneHalf and bAllOne record whether any child returned
    /// 0, 1 or 2.
    /// </summary>
    private int LoadSubTree(string strParent, DataTreeNode pNode, bool bClear)
    {
        int nReturn = 1;

        bool bAllZero = false;
        bool bAllOne = false;
        bool bOneHalf = false;

        //once cleared, all nodes below are cleared too
        if (htTypeClass.ContainsKey(strParent)) bClear = true;

        DataSet dsOrg = LibReqClassBR.GetRequestTypeNodes(strParent);

        foreach (DataRow drOrg in dsOrg.Tables[0].Rows)
        {
            DataTreeNode treeNode = new DataTreeNode();
            string strText = drOrg[0].ToString();
            // Child rows carry the full path, so the parent prefix and one separator character are
            // removed; for example, parent "Hardware" with row "Hardware/Printer" shows "Printer".
            treeNode.Text = strText.Substring(strParent.Length+1);
            pNode.Nodes.Add(treeNode);

            int nSubRet = LoadSubTree(strText, treeNode, bClear);
            if (nSubRet == 0) bAllZero = true;
            else if (nSubRet == 1) bOneHalf = true;
            else bAllOne = true;
        }

        //if this node cleared, all its children are 0
        if (bClear)
        {
            nReturn = 0;
            pNode.CheckState = Infragistics.Web.UI.CheckBoxState.Unchecked;
        }
        else
        {
            // Children returning only 0 give unchecked (0), and children returning only 2 give
            // checked (2). A mix such as 0 and 2 falls to the last branch, which gives partial
            // (1).
            if (bAllZero && !bOneHalf && !bAllOne) { nReturn = 0; pNode.CheckState = Infragistics.Web.UI.CheckBoxState.Unchecked; }
            else if (!bAllZero && !bOneHalf && bAllOne) { nReturn = 2; pNode.CheckState = Infragistics.Web.UI.CheckBoxState.Checked; }
            //if some node doesnt have child, it should fill all ones
            else if (!bAllZero && !bOneHalf && !bAllOne)
            {
                // A node with no children is unchecked if its text is a key in htTypeClass, and
                // checked otherwise.
                if (htTypeClass.ContainsKey(pNode.Text)) { nReturn = 0; pNode.CheckState = Infragistics.Web.UI.CheckBoxState.Unchecked; }
                else { nReturn = 2; pNode.CheckState = Infragistics.Web.UI.CheckBoxState.Checked; }
            }
            else { nReturn = 1; pNode.CheckState = Infragistics.Web.UI.CheckBoxState.Partial; }
        }

        return nReturn;
    }

    protected void btnUpdateReqTypes_Click(object sender, ImageClickEventArgs e)
    {
        string strClass = textCurrClassH.Text;
        // Existing exclusions are cleared first, so that types now checked no longer stay excluded
        // after the tree is re-saved.
        LibReqClassBR.ClearReqTypeExc(strClass);
        //run everytime for loop trees top nodes
        foreach (DataTreeNode treeNode in treeRequestTypes.Nodes)
        {
            CheckSubTree(treeNode, strClass, "");
        }

        dialogRequestTypes.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }

    /// <summary>
    /// Rebuilds each node's full path with "/" and stores exclusions. An unchecked node is excluded
    /// as a whole and its children are not visited. A partial node recurses. A checked node adds
    /// nothing. For example, a partial "Hardware" with an unchecked "Printer" adds
    /// "Hardware/Printer".
    /// </summary>
    private void CheckSubTree(DataTreeNode pNode, string strClass, string strPrefix)
    {
        string strHsPrefix = strPrefix;
        if (strHsPrefix != "") strHsPrefix += "/";
        //the node is not checked
        if (pNode.CheckState == Infragistics.Web.UI.CheckBoxState.Unchecked)
        {
            LibReqClassBR.AddTypeExc(strHsPrefix + pNode.Text, strClass);
        }
        //the node is half checked
        else if (pNode.CheckState == Infragistics.Web.UI.CheckBoxState.Partial)
        {
            foreach (DataTreeNode sub in pNode.Nodes) CheckSubTree(sub, strClass, strHsPrefix + pNode.Text);
        }
    }

    private void HideDialog()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogRequestTypes.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogReqSelClass.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDefNot.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }

    private void UpdatePage()
    {
        HideDialog();
        UpdateList();
    }

    protected void DeleteClass_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        Response.Redirect("news.sina.com.cn");
    }

    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;

        // The message dialog opens centred and does not follow the page as it scrolls.
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }
}
