/*
 * Manages a tree of task types. Below one root node, each node holds a type id as both its Text
 * and its Value. Page_Load checks admin login, then on the first request hides the dialogs, labels
 * controls with the application's configured term and fills the tree recursively from
 * LibTaskTypeBR. The button and drop handlers read the selected node, or the source and
 * destination ids kept in hidden textboxes. They call LibTaskTypeBR or LibTaskTypeDA, and on
 * success they patch the tree in place rather than rebuilding it. The hidden tbOpH text decides
 * whether the edit dialog adds a type or renames one.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.LayoutControls;

public partial class LibTaskType : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        // The delete button is made visible again on every request because btnDelete_Click hides
        // it when a type has children or is in use. Without this line it would stay hidden after
        // one refused delete.
        this.btnDelete.Visible = true;
        // Labels, dialog states and the tree are built only on the first request. Postbacks work
        // with the control state already held, so rebuilding here would drop the selection and any
        // in-place edits.
        if (!IsPostBack)
        {
            this.InitMyCtrl();
            this.LoadTypesTree();
        }
    }
    private void InitMyCtrl()
    {
        this.lbTTL.Text = "Manage "+Application["appactiontypeterm"].ToString();

        this.dialogInfo.WindowState = DialogWindowState.Hidden;
        this.dialogDelete.WindowState = DialogWindowState.Hidden;
        this.dialogDragDrop.WindowState = DialogWindowState.Hidden;
        this.dialogMsg.WindowState = DialogWindowState.Hidden;
        this.dialogRootPrompt.WindowState = DialogWindowState.Hidden;

        this.lbName.Text = Application["appactiontypeterm"].ToString()+" Name";
        this.textTypeName.Text = Application["appactiontypeterm"].ToString();

        this.lbRootTypeMSG.Text = "Root "+Application["appactiontypeterm"]+" cannot be edited or deleted";

        LayUtil.SetFont(this.form1, Application);
    }
    private void LoadTypesTree()
    {
        // The root node has an empty Value. The merge handler uses that empty Value to recognise
        // the root.
        this.treeTaskTypes.Nodes.Clear();

        Telerik.Web.UI.RadTreeNode node0 = new Telerik.Web.UI.RadTreeNode();
        node0.Text = Application["appactiontypeterm"].ToString();
        node0.Value = "";
        this.treeTaskTypes.Nodes.Add(node0);

        LibTaskTypeBR.GetTaskTypeNodes("");
        LoadSubTree("", node0);
        node0.Expanded = true;
    }
    /// <summary>
    /// Builds the tree depth-first. Each row's sys_actiontype_id becomes a child of pNode and is
    /// then used as the parent id for the next query. For a chain A &gt; B &gt; C under the root,
    /// that is four queries (root, A, B, C). A branch ends only when its query returns no rows.
    /// </summary>
    private void LoadSubTree(string strParent, Telerik.Web.UI.RadTreeNode pNode)
    {
        DataSet ds = LibTaskTypeBR.GetTaskTypeNodes(strParent);
        foreach (DataRow r in ds.Tables[0].Rows)
        {
            Telerik.Web.UI.RadTreeNode node = new Telerik.Web.UI.RadTreeNode();
            string strVal1 = r["sys_actiontype_id"].ToString();
            node.Value = strVal1;
            node.Text = strVal1;
            pNode.Nodes.Add(node);
            this.LoadSubTree(strVal1, node);
        }
    }
    protected void treeRequestTypes_SelectionChanged(object sender, Infragistics.Web.UI.NavigationControls.DataTreeSelectionEventArgs e)
    {
        
    }
    protected void treeTaskTypes_NodeDrop(object sender, Telerik.Web.UI.RadTreeNodeDragDropEventArgs e)
    {
        Telerik.Web.UI.RadTreeNode sourceNode = e.SourceDragNode;
        Telerik.Web.UI.RadTreeNode destNode = e.DestDragNode;

        // Dropping a node onto one of its own descendants would create a cycle, so it is refused
        // before the choice dialog opens.
        if (sourceNode.IsAncestorOf(destNode))
        {
            this.ShowMsg("Cannot drop in descendant node.");
            return;
        }
        this.radioSub.Text = "Make '" + sourceNode.Text + "' sub-category of '" + destNode.Text + "'";
        this.radioMerge.Text = "Merge '" + sourceNode.Text + "' with '" + destNode.Text + "'";

        // The ids go into hidden textboxes because imgDragDrop_Click runs on a later postback,
        // after the admin picks sub-category or merge, and finds the nodes again by Value.
        this.textSrcNodeH.Text = sourceNode.Value;
        this.textDesNodeH.Text = destNode.Value;

        this.dialogDragDrop.WindowState = DialogWindowState.Normal;
    }
    /// <summary>
    /// A node must be selected. In Add mode it becomes the new type's parent, and in Update mode it
    /// is the type being renamed. The name passes LayUtil.IsValidName before either path runs.
    /// </summary>
    protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        if (this.treeTaskTypes.SelectedNodes.Count <= 0)
        {
            this.lbAddMsg.Text = "Please select node first.";
            return;
        }
        if (LayUtil.IsValidName(this.textTypeName.Text) == false)
        {
            this.dialogInfo.WindowState = DialogWindowState.Hidden;
            this.ShowMsg("Name can only consist of Characters and Numbers.");
            return;
        }
        if (this.tbOpH.Text == "Add")
        {
            this.AddTaskType();
        }
        else if (this.tbOpH.Text == "Update")
        {
            this.UpdateTaskType();
        }
    }
    /// <summary>
    /// Passes the selected node's Text as the parent id. A false result from InsertTaskType is
    /// shown as a duplicate name. Only on success is the child node added and the dialog closed.
    /// </summary>
    private void AddTaskType()
    {
        Telerik.Web.UI.RadTreeNode parentNode = this.treeTaskTypes.SelectedNodes[0];
        string strParentId = parentNode.Text;

        if (LibTaskTypeBR.InsertTaskType(Application["appactiontypeterm"].ToString(), strParentId, this.textTypeName.Text) )
        {
            Telerik.Web.UI.RadTreeNode childNode = new Telerik.Web.UI.RadTreeNode();
            childNode.Text = this.textTypeName.Text;
            childNode.Value = this.textTypeName.Text;

            parentNode.Nodes.Add(childNode);

            dialogInfo.WindowState = DialogWindowState.Hidden;
        }
        else
        {
            this.lbAddMsg.Text = "'" + this.textTypeName.Text + "' already exist";
        }
    }
    private void UpdateTaskType()
    {
        Telerik.Web.UI.RadTreeNode currentNode = this.treeTaskTypes.SelectedNodes[0];

        // An unchanged name returns without calling the store.
        if (currentNode.Text == this.textTypeName.Text) { return; }
        string strParentId = currentNode.ParentNode.Text;

        // When the parent is the root, whose own parent is null, the parent id is sent as empty
        // instead of the root's display text.
        if (currentNode.ParentNode.ParentNode == null)
        {
            strParentId = "";
        }
        if (LibTaskTypeBR.UpdateTaskType(currentNode.Text, this.textTypeName.Text,strParentId))
        {
            // Text, Value and tbCurrentTypeIdH all take the new name, so later lookups by Value
            // still find this node.
            currentNode.Text = this.textTypeName.Text;
            currentNode.Value = this.textTypeName.Text;
            dialogInfo.WindowState = DialogWindowState.Hidden;
            this.tbCurrentTypeIdH.Text = this.textTypeName.Text;
        }
        else
        {
            this.lbAddMsg.Text = "'" + this.textTypeName.Text + "' already exist";
        }
    }
    private void ShowMsg(string strMsg)
    {
        this.lbMsg2.Text = strMsg;
        this.dialogMsg.WindowState = DialogWindowState.Normal;
        this.dialogMsg.MaintainLocationOnScroll = false;
        this.dialogMsg.InitialLocation = DialogWindowPosition.Centered;
    }
    protected void imgDragDrop_Click(object sender, ImageClickEventArgs e)
    {
        dialogDragDrop.WindowState = DialogWindowState.Hidden;

        // An empty source id means no drop was recorded, so nothing is moved.
        if (this.textSrcNodeH.Text == "") return;

        // The nodes are looked up again by Value on this postback. If either one is no longer in
        // the tree, the handler stops.
        Telerik.Web.UI.RadTreeNode sNode = this.treeTaskTypes.FindNodeByValue(this.textSrcNodeH.Text);
        Telerik.Web.UI.RadTreeNode dNode = this.treeTaskTypes.FindNodeByValue(this.textDesNodeH.Text);

        if (sNode == null || dNode == null) return;

        if (this.radioSub.Checked == true)
        {
            // The source is already a direct child of the destination, so the move would change
            // nothing.
            if (sNode.ParentNode == dNode)
            {
                return;
            }

            // The destination id comes from Value, so dropping onto the root sends the empty id.
            string destTypeId = dNode.Value;
            string sourceTypeId = sNode.Value;

            // On success the source is removed from its old place and the destination's children
            // are reloaded from the store. This brings the moved node back, with its whole
            // subtree, under its new parent.
            if (LibTaskTypeDA.DragDropSub(destTypeId, sourceTypeId) == true)
            {
                if (sNode.ParentNode != null)
                {
                    sNode.ParentNode.Nodes.Remove(sNode);
                }
                else
                {
                    this.treeTaskTypes.Nodes.Remove(sNode);
                }
                dNode.Nodes.Clear();
                this.LoadSubTree(dNode.Value, dNode);
                dNode.Selected = true;
            }
            else
            {
                this.ShowMsg("Failed to move.");
            }
            return;
        }
        if (this.radioMerge.Checked == true)
        {
            // The root has no type id, so neither side of a merge may be the root.
            if (sNode.Value == "" || dNode.Value == "")
            {
                this.ShowMsg("Cannot merge to root node.");
                return;
            }

            string destTypeId = dNode.Value;
            string sourceTypeId = sNode.Value;

            // On success the source node is removed and the destination's children are re-read.
            // The destination then shows whatever children the store now returns for it.
            if (LibTaskTypeDA.DragDropMerge(destTypeId, sourceTypeId) == true)
            {
                if (sNode.ParentNode != null)
                {
                    sNode.ParentNode.Nodes.Remove(sNode);
                }
                else
                {
                    this.treeTaskTypes.Nodes.Remove(sNode);
                }
                dNode.Nodes.Clear();
                this.LoadSubTree(dNode.Value, dNode);
                dNode.Selected = true;

            }
            else
            {
                this.ShowMsg("Failed to merge.");
            }
        }

    }

    protected void ExpandTree(object sender, ImageClickEventArgs e)
    {
        // ViewState["TreeExpand"] is null before the first click and then alternates. So the first
        // click expands everything, the second collapses, and so on. The icon and tooltip always
        // show the next action.
        if (this.ViewState["TreeExpand"] == null || this.ViewState["TreeExpand"].ToString() == "true")
        {
            imgExpand.ImageUrl = "Application_Images/Custom/Collapse_all.png";
            this.treeTaskTypes.ExpandAllNodes();
            this.ViewState["TreeExpand"] = "false";
            this.imgExpand.ToolTip = "Collapse All";
        }
        else
        {
            imgExpand.ImageUrl = "Application_Images/Custom/expand_all.png";
            this.treeTaskTypes.CollapseAllNodes();
            // After collapsing, the root stays open so the top-level types remain visible.
            if (this.treeTaskTypes.Nodes.Count > 0)
            {
                this.treeTaskTypes.Nodes[0].Expanded = true;
            }
            this.ViewState["TreeExpand"] = "true";
            this.imgExpand.ToolTip = "Expand All";
        }
    }
    protected void btnDelete_Click(object sender, ImageClickEventArgs e)
    {
        if (this.treeTaskTypes.SelectedNodes.Count <= 0) return;
        Telerik.Web.UI.RadTreeNode currentNode = this.treeTaskTypes.SelectedNodes[0];

        this.lbPrompt.Text = "";
        this.dialogDelete.Header.CaptionText = "Information";

        // The checks run in order, children before references, so a type that has both shows the
        // children message. Each refusal hides the delete button until the next request.
        if (LibTaskTypeBR.CheckTypeHaveChild(currentNode.Text) == true)
        {
            this.lbMSG.Text = "You cannot delete this item until you have deleted all the items children!";
            this.btnDelete.Visible = false;
            return;
        }
        if (LibTaskTypeBR.CheckTypeReferred(currentNode.Text) == true)
        {
            this.lbMSG.Text = "You cannot delete this item as it is in use on a "+Application["appactionterm"]+"!";
            this.btnDelete.Visible = false;
            return;
        }

        if (LibTaskTypeBR.DeleteTaskType(currentNode.Text) == true)
        {
            // The parent is selected before the node is removed, so the tree keeps a selection.
            currentNode.ParentNode.Selected = true;
            currentNode.ParentNode.Nodes.Remove(currentNode);
            dialogDelete.WindowState = DialogWindowState.Hidden;
        }
    }
}
