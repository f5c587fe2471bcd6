/*
 * Admin page for a tree of task types. The tree is built from the business layer by parent id, and
 * the admin can add child types, rename or delete a type, and move or merge types by drag and
 * drop. Page_Load checks the admin login on every request but builds the tree only on the first
 * one; later handlers edit the nodes already held in the tree control rather than reloading it. A
 * drop only records source and destination values in hidden text boxes and opens a confirm dialog,
 * and imgDragDrop_Click reads those boxes on the next postback. Each loaded node carries the type
 * id as both Text and Value; the root carries the display term as Text and "" as Value.
 */
using Infragistics.Web.UI.GridControls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class LibTaskType : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs before anything else on every request, postbacks included, so no handler below
        // executes for a non-admin session.
        LayUtil.CheckLoginAdmin(Session, Response);
        // Reset on each request because btnDelete_Click hides this button when a delete is
        // refused, so the refusal only lasts for that response.
        btnDelete.Visible = true;
        if (!IsPostBack)
        {
            InitMyCtrl();
            LoadTypesTree();
        }
    }

    private void InitMyCtrl(){
        // Application["appactiontypeterm"] must be set, since ToString on a missing entry throws;
        // it supplies the display term used throughout the page.
        lbTTL.Text = "Manage " + Application["appactiontypeterm"].ToString() ;
        // All dialogs start hidden; handlers open one by setting its state to Normal.
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden ;
        dialogDelete.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDragDrop.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogRootPrompt.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        lbName.Text = Application["appactiontypeterm"].ToString()+" Name";
        textTypeName.Text =Application["appactiontypeterm"].ToString();
        lbRootTypeMSG.Text="Root " + Application["appactiontypeterm"] + " cannot be edited or deleted";

        LayUtil.SetFont(form1, Application);
    }

    private void LoadTypesTree()
    {
        treeTaskTypes.Nodes.Clear();
        Telerik.Web.UI.RadTreeNode node = new Telerik.Web.UI.RadTreeNode();
        node.Text = Application["appactiontypeterm"].ToString();
        // "" is the parent id for top-level types, and imgDragDrop_Click uses it to recognise the
        // root.
        node.Value = "";
        treeTaskTypes.Nodes.Add(node);
        DataSet ds = LibTaskTypeBR.GetTaskTypeNodes("");
        LoadSubTree("", node);
        node.Expanded = true;
    }

    private void LoadSubTree(string strParent, Telerik.Web.UI.RadTreeNode pNode)
    {
        // Issues one query per node, depth first; for root children A and B, where A has child C,
        // the calls are made for "", A, C, B.
        DataSet ds = LibTaskTypeBR.GetTaskTypeNodes(strParent);
        Telerik.Web.UI.RadTreeNode node;
        string  tId;
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            node = new Telerik.Web.UI.RadTreeNode();
            tId = dr["sys_actiontype_id"].ToString();
            node.Value = tId;
            // Text also holds the id, so the handlers that pass seNode.Text to the business layer
            // are passing the id.
            node.Text = tId;
            pNode.Nodes.Add(node);
            LoadSubTree(tId, node);
        }
    }


    protected void treeRequestTypes_SelectionChanged(object sender, Infragistics.Web.UI.NavigationControls.DataTreeSelectionEventArgs e)
    {

    }

    #region Control Events

    //process the drag & drop
    protected void treeTaskTypes_NodeDrop(object sender, Telerik.Web.UI.RadTreeNodeDragDropEventArgs e)
    {

        Telerik.Web.UI.RadTreeNode srcNode = e.SourceDragNode;
        Telerik.Web.UI.RadTreeNode dNode = e.DestDragNode;

        // Dropping a node under its own descendant would make the tree circular, so it is refused
        // before any dialog opens.
        if (srcNode.IsAncestorOf(dNode))
        {
            ShowMsg("Cannot drop in descendant node.");
            return;
        }

        radioSub.Text = "Make '" + srcNode.Text + "' sub-category of '" + dNode.Text + "'";
        radioMerge.Text = "Merge '" + srcNode.Text + "' with '" + dNode.Text + "'";

        // Kept in text boxes so the confirm click on a later postback can find both nodes again by
        // value.
        textSrcNodeH.Text = srcNode.Value;
        textDesNodeH.Text = dNode.Value;

        // Nothing is moved yet; the change happens only in imgDragDrop_Click after the admin
        // confirms.
        dialogDragDrop.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    //add or update task type
    protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        if (treeTaskTypes.SelectedNodes.Count <= 0)
        {
            lbAddMsg.Text = "Please select node first.";
            return;
        }

        if (!LayUtil.IsValidName(textTypeName.Text))
        {
            dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            ShowMsg("Name can only consist of Characters and Numbers.");
            return;
        }

        // tbOpH chooses the operation; any value other than Add or Update leaves the click with no
        // effect.
        if (tbOpH.Text == "Add")
        {
            AddTaskType();
            return;
        }

        if (tbOpH.Text == "Update")
        {
            UpdateTaskType();
            return;
        }
    }

    //add new task type
    private void AddTaskType()
    {
        Telerik.Web.UI.RadTreeNode seNode = treeTaskTypes.SelectedNodes[0];

        // The parent argument is the selected node's Text, which for the root is the term that is
        // also passed as the first argument.
        if (LibTaskTypeBR.InsertTaskType(Application["appactiontypeterm"].ToString(), seNode.Text, textTypeName.Text))
        {
            Telerik.Web.UI.RadTreeNode newNode = new Telerik.Web.UI.RadTreeNode();
            newNode.Text = textTypeName.Text;
            newNode.Value = textTypeName.Text;
            // Appended in place instead of reloading, with Value set to the name so that later
            // lookups by value find it.
            seNode.Nodes.Add(newNode);
            dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        }
        else
        {
            // A false result from the insert is reported as a duplicate name.
            lbAddMsg.Text = "'" + textTypeName.Text + "' already exist";
        }        
    }

    //edit an exist tast type
    private void UpdateTaskType()
    {
        Telerik.Web.UI.RadTreeNode seNode = treeTaskTypes.SelectedNodes[0];
        // An unchanged name returns at once, leaving the dialog as it is.
        if (seNode.Text == textTypeName.Text)
        {
            return;
        }
        string pId = seNode.ParentNode.Text;
        // If the grandparent is null, the parent is the root and the parent id becomes "". For
        // root > A > B, renaming A sends "" and renaming B sends "A".
        if (seNode.ParentNode.ParentNode == null)
        {///if top node, set Id to NULL string
            pId = "";
        }
        if (LibTaskTypeBR.UpdateTaskType(seNode.Text, textTypeName.Text, pId))
        {
            seNode.Text = textTypeName.Text;
            seNode.Value = textTypeName.Text;
            dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            // Keeps the current-id box in step with the new name, because the name is the id.
            tbCurrentTypeIdH.Text = textTypeName.Text;
        }
        else
        {
            lbAddMsg.Text = "'"+textTypeName.Text + "' already exist";
        }
    }
    
    //show msg window
    private void ShowMsg(string strMsg)
    {
        lbMsg2.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }

    //drag & drop task type confirmed
    protected void imgDragDrop_Click(object sender, ImageClickEventArgs e)
    {

        //hide promt window
        dialogDragDrop.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        // An empty source means no drop is pending. Because the root's Value is also "", dragging
        // the root ends here too.
        if (textSrcNodeH.Text == "")
        {//check if drag & drop confirmed
            return;
        }


        //get src node
        Telerik.Web.UI.RadTreeNode srcNode = treeTaskTypes.FindNodeByValue(textSrcNodeH.Text);
        Telerik.Web.UI.RadTreeNode dNode = treeTaskTypes.FindNodeByValue(textDesNodeH.Text);

        if (srcNode == null || dNode == null)
        {
            return;
        }
        string desName;
        string srcValue;
        if (radioSub.Checked)
        {//make SUB
            // The source is already a direct child of the destination, so there is nothing to
            // move.
            if (srcNode.ParentNode == dNode)
            {
                return;
            }

            desName = dNode.Value;
            srcValue = srcNode.Value;

            if (LibTaskTypeDA.DragDropSub(desName, srcValue))
            {
                if (srcNode.ParentNode != null)
                {
                    srcNode.ParentNode.Nodes.Remove(srcNode);
                }
                else
                {
                    treeTaskTypes.Nodes.Remove(srcNode);
                }
                // Reloads the destination's children from the data layer so the moved type appears
                // with its own subtree.
                dNode.Nodes.Clear();
                LoadSubTree(dNode.Value, dNode);
                dNode.Selected = true;
            }
            else
            {
                ShowMsg("Failed to move.");
            }
        }
        else if (radioMerge.Checked)
        {//make merge
            // Merging into or from the root is refused, because its "" value is not a type id.
            if (srcNode.Value == "" || dNode.Value == "")
            {//cannot merge to top node
                ShowMsg("Cannot merge to root node.");
            }
            else
            {
                // Merge passes the destination's Value to the data layer, as the sub-category
                // branch does; the Value equals the id and follows a rename.
                desName = dNode.Value;
                srcValue = srcNode.Value;

                if (LibTaskTypeDA.DragDropMerge(desName, srcValue))
                {
                    if (srcNode.ParentNode != null)
                    {
                        srcNode.ParentNode.Nodes.Remove(srcNode);
                    }
                    else
                    {
                        treeTaskTypes.Nodes.Remove(srcNode);
                    }
                    // After a merge, the destination's children are rebuilt so that they show
                    // whatever the data layer now holds under it.
                    dNode.Nodes.Clear();
                    LoadSubTree(dNode.Value, dNode);
                    dNode.Selected = true;
                }
                else
                {
                    ShowMsg("Failed to merge.");
                }
            }

        }

    }
    #endregion



    protected void ExpandTree(object sender, ImageClickEventArgs e)
    {
        // A missing ViewState entry counts as "true", so the first click expands everything and
        // each later click toggles.
        if (ViewState["TreeExpand"] == null || ViewState["TreeExpand"].ToString() == "true")
        {
            imgExpand.ImageUrl = "Application_Images/Custom/Collapse_all.png";
            treeTaskTypes.ExpandAllNodes();
            ViewState["TreeExpand"] = "false";
            imgExpand.ToolTip = "Collapse All";
        }
        else
        {
            imgExpand.ImageUrl = "Application_Images/Custom/expand_all.png";
            treeTaskTypes.CollapseAllNodes();
            // After a collapse the root is reopened so that the top-level types stay visible.
            if (treeTaskTypes.Nodes.Count > 0)
            {
                treeTaskTypes.Nodes[0].Expanded = true;
            }
            ViewState["TreeExpand"] = "true";
            imgExpand.ToolTip = "Expand All";
        }
    }

    //delete task type
    protected void btnDelete_Click(object sender, ImageClickEventArgs e)
    {
        // Without a selection the click does nothing, and no message is shown.
        if (treeTaskTypes.SelectedNodes.Count <= 0)
            return;
        Telerik.Web.UI.RadTreeNode seNode = treeTaskTypes.SelectedNodes[0];
        lbPrompt.Text = "" ;//clear prompt info
        dialogDelete.Header.CaptionText ="Information" ;

        // Child types are checked first, and a type with children is refused even if nothing
        // refers to it.
        if (LibTaskTypeBR.CheckTypeHaveChild(seNode.Text))
        {//has sub-item, cannot del
            lbMSG.Text = "You cannot delete this item until you have deleted all the items children!";
            btnDelete.Visible=false;
            return;
        }

        if (LibTaskTypeBR.CheckTypeReferred(seNode.Text))
        {//referred by ActionItem, if exist, cannot del
            lbMSG.Text = "You cannot delete this item as it is in use on a " + Application["appactionterm"] + "!";
            btnDelete.Visible = false;
        }
        else
        {
            //delete succ
            if (LibTaskTypeBR.DeleteTaskType(seNode.Text))
            {
                // The parent is selected before the node is removed, so the selection lands on the
                // parent after the delete.
                seNode.ParentNode.Selected = true; //deleted,select parent node
                seNode.ParentNode.Nodes.Remove(seNode);
                dialogDelete.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            }
        }
    }




}
