/*
 * Admin page that shows the task types as a tree under one root node, labelled with the
 * application's configured term, and lets an admin add, rename and delete them. On the first
 * request it builds the tree by asking LibTaskTypeBR for the children of "" and then recursing on
 * each node's text, so a node's text also serves as its type key. The OpType query string value
 * decides whether btnUpdate inserts a child under the selected node or renames that node. Deleting
 * takes two postbacks: btnDeleteClient opens a confirm dialog, then btnDelete checks for children
 * and references before removing. After each successful change the tree node is edited in place
 * and the dialogs are hidden.
 */
using System;
using System.Data;
using Infragistics.Web.UI.NavigationControls;
using System.Data.SqlClient;
using Infragistics.Web.UI.LayoutControls;

public partial class Admin_LibTaskTypes : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The login check runs on every request, postbacks included, before any control is
        // touched.
        LayUtil.CheckLoginAdmin(Session, Response); 

        // The tree and labels are built only on the first request; later handlers change the
        // existing nodes in place to match what they wrote to the database.
        if (!IsPostBack)
        {
            LoadTypesTree();
            InitMyCtrl();
        }
    }

    private void InitMyCtrl()
    {
        lbTTL.Text = "Manage " + Application["appactiontypeterm"].ToString();
        dialogInfo.WindowState = DialogWindowState.Hidden;
        dialogInfo.Header.CaptionText = Application["appactiontypeterm"].ToString();
        dialogDelete.WindowState = DialogWindowState.Hidden;
        dialogRootPrompt.WindowState = DialogWindowState.Hidden;
        dialogMsg.WindowState = DialogWindowState.Hidden;
        lbName.Text = Application["appactiontypeterm"].ToString() + " Name";
        // The name box starts out holding the term itself as a default.
        textTypeName.Text = Application["appactiontypeterm"].ToString();
        lbRootTypeMSG.Text = "Root " + Application["appactiontypeterm"] + " cannot be edited or deleted";
        LayUtil.SetFont(form1, Application);
    }

    private void LoadTypesTree()
    {
        treeTaskTypes.Nodes.Clear();

        // populate level 1
        DataSet dsCatTypes = LibTaskTypeBR.GetTaskTypeNodes("");
        // The root node has no database row behind it; its text is the term, and btnDeleteClient
        // compares against that text to refuse deleting it.
        DataTreeNode rootNode = new DataTreeNode();
        rootNode.Text = Application["appactiontypeterm"].ToString(); ;
        treeTaskTypes.Nodes.Add(rootNode);
        foreach (DataRow row in dsCatTypes.Tables[0].Rows)
        {
            DataTreeNode node = new DataTreeNode();
            node.Text = row[0].ToString();
            rootNode.Nodes.Add(node);

            // populate recursively
            LoadSubTree(node.Text, node);
        }

        rootNode.Expanded = true;
        // Selecting the root up front gives AddTaskType a parent node even before the user clicks
        // anything.
        rootNode.Selected = true;
    }

    /// <summary>
    /// Runs one GetTaskTypeNodes query per node, going depth first, so the number of queries equals
    /// the number of types plus one for the level-1 call.
    /// </summary>
    private void LoadSubTree(string strParent, DataTreeNode pNode)
    {
        DataSet dsNode = LibTaskTypeBR.GetTaskTypeNodes(strParent);
        foreach (DataRow row in dsNode.Tables[0].Rows)
        {
            DataTreeNode node = new DataTreeNode();
            string strTypeID = row[0].ToString();
            node.Text = strTypeID;
            pNode.Nodes.Add(node);

            // populate recursively
            LoadSubTree(strTypeID, node);
        }
    }

    protected void btnUpdate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // With nothing selected, the click is ignored without any message.
        if (treeTaskTypes.SelectedNodes.Count <= 0)
            return;

        // On an invalid name the edit dialog is hidden and the message dialog is shown instead, so
        // the two never appear together.
        if (!LayUtil.IsValidName(textTypeName.Text))
        {
            dialogInfo.WindowState = DialogWindowState.Hidden;
            ShowMsg("Name can only consist of Characters and Numbers.");
            return;
        }

        //determines whether its an insert/update
        if (LayUtil.GetQueryString(Request, "OpType") == "Add")
        {
            AddTaskType();
        }
        else if (LayUtil.GetQueryString(Request, "OpType") == "Update")
        {
            UpdateTaskType();
        }
    }

    private void AddTaskType()
    {
        //set parent ID
        DataTreeNode pNode = treeTaskTypes.SelectedNodes[0];
        // The selected node's text is passed as the parent. A false result is reported to the user
        // as a duplicate name, and the tree is left unchanged.
        if (LibTaskTypeBR.InsertTaskType(Application["appactiontypeterm"].ToString(),pNode.Text, textTypeName.Text))
        {
            DataTreeNode node = new DataTreeNode();
            node.Text = textTypeName.Text;
            pNode.Nodes.Add(node);
            UpdatePage();
        }
        else
        {
            lbAddMsg.Text = "'" + textTypeName.Text + "' already exist";
        }
    }

    private void UpdateTaskType()
    {
        DataTreeNode node = treeTaskTypes.SelectedNodes[0];
        // If the name is unchanged, the method returns without a database call and leaves the
        // dialog open.
        if (node.Text == textTypeName.Text)
            return;

        // Passes the old name, the new name and the parent's text. Only after the database accepts
        // the rename is the node's text changed, so the tree keeps matching the stored keys.
        if (LibTaskTypeBR.UpdateTaskType(node.Text, textTypeName.Text, node.ParentNode.Text))
        {
            node.Text = textTypeName.Text;
            UpdatePage();
        }
        else
        {
            lbAddMsg.Text = "'" + textTypeName.Text + "' already exist";
        }
    }

    private void UpdatePage()
    {
        //hide dialog box windows
        dialogInfo.WindowState = DialogWindowState.Hidden;
        dialogDelete.WindowState = DialogWindowState.Hidden;
    }

    /// <summary>
    /// The two refusal branches hide btnDelete so the dialog can only be closed. btnDeleteClient
    /// makes the button visible again the next time it opens the dialog.
    /// </summary>
    protected void btnDelete_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (treeTaskTypes.SelectedNodes.Count <= 0)
            return;

        //get item relating to node
        DataTreeNode node = treeTaskTypes.SelectedNodes[0];
        lbPrompt.Text = "";
        dialogDelete.Header.CaptionText = "Information";

        //check if type contains children
        if (LibTaskTypeBR.CheckTypeHaveChild(node.Text))
        {
            lbMSG.Text = "You cannot delete this item until you have deleted all the items children!";
            btnDelete.Visible = false;
        }
        else if (LibTaskTypeBR.CheckTypeReferred(node.Text))
        {
            lbMSG.Text = "You cannot delete this item as it is in use on a " + Application["appactionterm"] + "!";
            btnDelete.Visible = false;
        }
        else
        {
            if (LibTaskTypeBR.DeleteTaskType(node.Text))
            {
                // The parent is selected before the node is removed, so a selection still exists
                // for the next add or delete.
                node.ParentNode.Selected = true;
                node.ParentNode.Nodes.Remove(node);
                UpdatePage();
            }
        }
    }

    protected void btnDeleteClient_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // The root is recognised by its text matching the term. Both that case and an empty
        // selection show the root prompt instead of the confirm dialog.
        if (treeTaskTypes.SelectedNodes.Count == 0 || treeTaskTypes.SelectedNodes[0].Text == Application["appactiontypeterm"].ToString())
        {
            dialogRootPrompt.WindowState = DialogWindowState.Normal;
        }
        else
        {
            lbPrompt.Text = "Do you wish to delete " + Application["appactiontypeterm"] + " '" + treeTaskTypes.SelectedNodes[0].Text + "'?";
            lbMSG.Text = "";
            // The button is re-shown here because the refusal paths in btnDelete_Click hide it.
            btnDelete.Visible = true;
            dialogDelete.Header.CaptionText = "Please Confirm";
            dialogDelete.WindowState = DialogWindowState.Normal;
        }
    }

    /// <summary>
    /// Shows a message in the centred message dialog, which does not follow the page when it
    /// scrolls.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg2.Text = strMsg;
        dialogMsg.WindowState = DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = DialogWindowPosition.Centered;
    }
}
