/*
 * Admin page that shows the stored task types as a tree and lets an administrator add, rename and
 * delete them through LibTaskTypeBR. Every request first checks for an admin login. Only the first
 * request builds the tree and hides the dialogs; later handlers change the existing nodes in place
 * instead of reloading. Add and rename share one button, chosen by the OpType query string value.
 * Deletion takes two steps: btnDeleteClient_Click opens a confirmation dialog, and btnDelete_Click
 * checks the type before removing it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;

public partial class Admin_LibTaskTypes : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs before the IsPostBack check, so postback handlers are covered by the admin check
        // too.
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            LoadTypesTree();
            InitMyCtrl();
        }
    }

    private void InitMyCtrl()
    {
        // The application-level term stored under appactiontypeterm labels the title, the dialog
        // caption, the name field and the root node.
        lbTTL.Text = "Manage " + Application["appactiontypeterm"].ToString();

        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogInfo.Header.CaptionText = Application["appactiontypeterm"].ToString();
        dialogDelete.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogRootPrompt.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        lbName.Text = Application["appactiontypeterm"].ToString() + " Name";
        textTypeName.Text = Application["appactiontypeterm"].ToString();

        lbRootTypeMSG.Text = "Root " +Application["appactiontypeterm"] + " cannot be edited or deleted";

        LayUtil.SetFont(form1, Application);      
    }

    #region Client sub tree
    private void LoadTypesTree()
    {
        treeTaskTypes.Nodes.Clear();
        // An empty parent asks for the top-level types, which are hung under a root node that only
        // carries the term's text.
        DataSet ds = LibTaskTypeBR.GetTaskTypeNodes("");

        Infragistics.Web.UI.NavigationControls.DataTreeNode rootNode = new Infragistics.Web.UI.NavigationControls.DataTreeNode();
        rootNode.Text = Application["appactiontypeterm"].ToString();
        treeTaskTypes.Nodes.Add(rootNode);
      
        foreach (DataRow dr in ds.Tables[0].Rows)
         {
             Infragistics.Web.UI.NavigationControls.DataTreeNode tmpNode = new Infragistics.Web.UI.NavigationControls.DataTreeNode();
             tmpNode.Text = dr[0].ToString();
             rootNode.Nodes.Add(tmpNode);
             // Type names act as keys, because each node's text becomes the parent for the next
             // query, so each node costs one query.
             LoadSubTree(tmpNode.Text, tmpNode);
         }
         rootNode.Expanded = true;
         // Selecting the root by default means the update and delete handlers find a selected node
         // on a fresh page.
         rootNode.Selected = true;
    }

    /// <summary>
    /// Depth-first recursion that stops when a type has no children, because the loop body never
    /// runs on an empty result.
    /// </summary>
    private void LoadSubTree(string strParent, Infragistics.Web.UI.NavigationControls.DataTreeNode pNode)
    {
        DataSet ds = LibTaskTypeBR.GetTaskTypeNodes(strParent);
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            Infragistics.Web.UI.NavigationControls.DataTreeNode tmpNode = new Infragistics.Web.UI.NavigationControls.DataTreeNode();
            string strText = dr[0].ToString();
            tmpNode.Text = strText;
            pNode.Nodes.Add(tmpNode);
            LoadSubTree(strText, tmpNode);
        }
    }

    #endregion

    protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        if (this.treeTaskTypes.SelectedNodes.Count > 0)
        {
            // On an invalid name the edit dialog is hidden and the message dialog is shown, and
            // nothing is saved.
            if (!LayUtil.IsValidName(textTypeName.Text))
            {
                this.dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
                ShowMsg("Name can only consist of Characters and Numbers.");
                return;
            }

            // Any OpType other than Add or Update makes the click do nothing.
            if (LayUtil.GetQueryString(Request, "OpType") == "Add")
            {
                AddTaskType();
            }
            else if (LayUtil.GetQueryString(Request, "OpType") == "Update")
            {
                UpdateTaskType();
            }
        }
    }

    private void AddTaskType()
    {
       Infragistics.Web.UI.NavigationControls.DataTreeNode selNode = treeTaskTypes.SelectedNodes[0];

       // The tree node is added only after the insert succeeds, so the tree matches the stored
       // data. A false result is reported as a duplicate name.
       if (LibTaskTypeBR.InsertTaskType(Application["appactiontypeterm"].ToString(), selNode.Text, textTypeName.Text))
       {
           Infragistics.Web.UI.NavigationControls.DataTreeNode newNode = new Infragistics.Web.UI.NavigationControls.DataTreeNode();
           newNode.Text = textTypeName.Text;
           selNode.Nodes.Add(newNode);                   
           UpdatePage();           
       }
       else
           this.lbAddMsg.Text = "'" + this.textTypeName.Text + "' already exist";
    }

    private void UpdateTaskType()
    {
       Infragistics.Web.UI.NavigationControls.DataTreeNode selNode = treeTaskTypes.SelectedNodes[0];

       // An unchanged name returns at once, with no store call and the dialog left open.
       if (selNode.Text == textTypeName.Text)
           return;

       // The old name, the new name and the parent node's text are passed to the update.
       if (LibTaskTypeBR.UpdateTaskType(selNode.Text, textTypeName.Text, selNode.ParentNode.Text))
       {
           selNode.Text = textTypeName.Text;           
           UpdatePage();
       }
       else
           this.lbAddMsg.Text = "'" + this.textTypeName.Text + "' already exist";
    }

    private void UpdatePage()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDelete.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }

    protected void btnDelete_Click(object sender, ImageClickEventArgs e)
    {
        if (this.treeTaskTypes.SelectedNodes.Count <= 0)
            return;

        Infragistics.Web.UI.NavigationControls.DataTreeNode selNode = treeTaskTypes.SelectedNodes[0];

        this.lbPrompt.Text = "";
        this.dialogDelete.Header.CaptionText = "Information";

        // Children are checked before references. Hiding btnDelete leaves the dialog showing only
        // the reason.
        if (LibTaskTypeBR.CheckTypeHaveChild(selNode.Text))
        {
            this.lbMSG.Text = "You cannot delete this item until you have deleted all the items children!";
            this.btnDelete.Visible = false;
            return;
        }

        if (LibTaskTypeBR.CheckTypeReferred(selNode.Text))
        {
            this.lbMSG.Text = "You cannot delete this item as it is in use on a " + Application["appactionterm"] + "!";
            this.btnDelete.Visible = false;
            return;
        }

        // The parent is selected before the node is removed, so a selection stays for later
        // clicks.
        if (LibTaskTypeBR.DeleteTaskType(selNode.Text))
        {
            selNode.ParentNode.Selected = true;
            selNode.ParentNode.Nodes.Remove(selNode);
            UpdatePage();
        }
    }

    protected void btnDeleteClient_Click(object sender, ImageClickEventArgs e)
    {
        // The root is recognised by its text, so a top-level type named exactly like the term also
        // opens the root prompt.
        if (treeTaskTypes.SelectedNodes.Count == 0 || treeTaskTypes.SelectedNodes[0].Text == Application["appactiontypeterm"].ToString())
        {
            dialogRootPrompt.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            return;
        }

        // This only asks for confirmation. btnDelete is shown again because a blocked delete
        // earlier may have hidden it.
        this.lbPrompt.Text = "Do you wish to delete " + Application["appactiontypeterm"] + " '" + this.treeTaskTypes.SelectedNodes[0].Text + "'?";
        this.lbMSG.Text = "";
        this.btnDelete.Visible = true;
        this.dialogDelete.Header.CaptionText = "Please Confirm";
        this.dialogDelete.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    private void ShowMsg(string strMsg)
    {
        this.lbMsg2.Text = strMsg;
        this.dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        this.dialogMsg.MaintainLocationOnScroll = false;
        // The message dialog always opens centred and does not follow the page when it scrolls.
        this.dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    } 
}
