/*
 * Admin page for a tree of change request types whose ids are paths: a child's id is its parent's
 * id plus "/" plus its own name. On first load the tree is built from LibChgReqTypeDA by recursing
 * on the parent id. Clicking a node fills the edit panel, and ViewState["OP"] records whether the
 * panel is adding a child or updating the selected type. The save, delete and drag-and-drop
 * handlers change the data through LibChgReqTypeDA and then reload only the affected subtree. The
 * template buttons save first and redirect only when the save succeeds.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using Infragistics.Web.UI.ListControls;
using Telerik.Web.UI;

public partial class LibChgReqType : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only admins pass this check; it runs before any query or ViewState value is read.
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            InitMyCtrl();
            LoadTypesTree();
        }
    }

    private void InitMyCtrl()
    {
        // This id marks the type to preselect; LoadSubTree compares each node's value against it
        // while building the tree.
        ViewState["sys_change_requesttype_id"] = Server.UrlDecode(LayUtil.GetQueryString(Request, "sys_change_requesttype_id"));
        DropDownItem ddItem = new DropDownItem("Pending", "Pending"); listApprovalStatus.Items.Add(ddItem);
        ddItem = new DropDownItem("Rejected", "Rejected"); listApprovalStatus.Items.Add(ddItem);
        ddItem = new DropDownItem("Approved", "Approved"); listApprovalStatus.Items.Add(ddItem);
        listApprovalStatus.SelectedItemIndex = 0;
        // listAutoPop values: "0" means none and "3" means a specified user; only "3" shows the
        // user picker.
        ddItem = new DropDownItem("(None)", "0"); listAutoPop.Items.Add(ddItem);
        ddItem = new DropDownItem("Use Specified " + Application["appuserterm"], "3"); listAutoPop.Items.Add(ddItem);

        lbTTL.Text = "Manage Change Request Type";
        imgTaskTemplate.ToolTip = "Manage " + Application["appactionterm"].ToString() + " Template";
        imgCabGroup.ToolTip = "Manage Approval Cab group Template";
        // The edit panel stays hidden until a node is clicked or Add is pressed.
        pnContent.Visible = false;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDragDrop.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        LayUtil.SetFont(this.form1, Application);
    }

    private void LoadTypesTree()
    {
        treeChgReqTypes.Nodes.Clear();

        RadTreeNode node = new RadTreeNode();
        node.Text = "Change Request Type";
        // The root has an empty Value, and the rest of the page treats "" as the root: ClickNode
        // hides the panel, saving under it builds a bare name, and merge refuses it.
        node.Value = "";
        treeChgReqTypes.Nodes.Add(node);

        DataSet ds = LibChgReqTypeDA.GetChgReqTypeNodes("");

        // Top-level types are the ones whose parent is "".
        LoadSubTree("", node);
        node.Expanded = true;
    }

    /// <summary>
    /// Builds the tree depth first under pNode; the recursion stops at types that return no
    /// children.
    /// </summary>
    private void LoadSubTree(string strParent, RadTreeNode pNode)
    {
        DataSet ds = LibChgReqTypeDA.GetChgReqTypeNodes(strParent);

        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            RadTreeNode node = new RadTreeNode();
            string strValue = dr["sys_change_requesttype_id"].ToString();
            node.Value = strValue;
            if (strParent != "")
            {
                // The display text is the id without the parent path and slash; for example,
                // parent "Hardware" and id "Hardware/Disk" give the text "Disk".
                node.Text = strValue.Substring(strParent.Length + 1);
            }
            else
            {
                node.Text = strValue;
            }
            pNode.Nodes.Add(node);

            // When the preselected id is met during the build, the node is selected, its ancestors
            // are expanded and the panel is filled through ClickNode.
            if (ViewState["sys_change_requesttype_id"].ToString() == node.Value)
            {
                node.Selected = true;
                node.ExpandParentNodes();
                node.Expanded = true;
                ClickNode();
            }
            LoadSubTree(strValue, node);
        }
    }

    protected void treeRequestTypes_SelectionChanged(object sender, Infragistics.Web.UI.NavigationControls.DataTreeSelectionEventArgs e)
    {
    }

    protected void treeChgReqTypes_NodeDrop(object sender, Telerik.Web.UI.RadTreeNodeDragDropEventArgs e)
    {
        RadTreeNode sourceNode = e.SourceDragNode;
        RadTreeNode destNode = e.DestDragNode;

        // Dropping a node onto its own descendant is refused before the choice dialog opens.
        if (sourceNode.IsAncestorOf(destNode))
        {
            ShowMsg("Cannot drop in descendant node.");
            return;
        }

        radioSub.Text = "Make '" + sourceNode.Text + "' sub-category of '" + destNode.Text + "'";
        radioMerge.Text = "Merge '" + sourceNode.Text + "' with '" + destNode.Text + "'";

        // Hidden boxes carry both node values to the postback in imgDragDrop_Click, which looks
        // the nodes up again by value.
        textSrcNodeH.Text = sourceNode.Value;
        textDesNodeH.Text = destNode.Value;
        dialogDragDrop.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    protected void treeChgReqTypes_NodeClick(object sender, Telerik.Web.UI.RadTreeNodeEventArgs e)
    {
        ClickNode();
    }

    protected void ClickNode()
    {
        RadTreeNode selectedNode = treeChgReqTypes.SelectedNode;
        // Selecting the root hides the panel, because the root has no record to edit.
        if (selectedNode.Value == "")
        {
            pnContent.Visible = false;
            return;
        }
        
        // In Add mode a click only changes which node becomes the parent; the blank form is kept.
        if (ViewState["OP"] != null && ViewState["OP"].ToString() == "Add")
        {
            return;
        }

        lbSaveMsg.Text = "";
        pnContent.Visible = true;

        string strName = selectedNode.Text;
        string strValue = selectedNode.Value;

        DataSet ds = LibChgReqTypeDA.GetReqTypeInfo(strValue);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            textTypeName.Text = strName;

            DataRow dr = ds.Tables[0].Rows[0];
            // An empty stored approval status leaves the list's current choice in place.
            if (dr["sys_approvalstatus"].ToString() != "")
            {
                listApprovalStatus.SelectedValue = dr["sys_approvalstatus"].ToString();
            }
            // An empty assign type maps to "0" (None).
            if (dr["sys_change_requesttype_assigntype"].ToString() == "")
            {
                listAutoPop.SelectedValue = "0";
            }
            else
            {
                listAutoPop.SelectedValue = dr["sys_change_requesttype_assigntype"].ToString();
            }
            if (listAutoPop.SelectedValue == "3")
            {
                imgSelUser.Visible = true;
            }
            else
            {
                imgSelUser.Visible = false;
            }
            textAssignedAnalyst.Text = dr["sys_change_requesttype_assignto"].ToString();
            // sys_userH holds the assignee value that is actually saved; textAssignedAnalyst only
            // shows it.
            sys_userH.Text = textAssignedAnalyst.Text;
            textTypeName.Focus();
            // Switches to Update mode, so the next save renames or updates this node.
            ViewState["OP"] = "Update";
        }
    }

    protected void imgCabGroup_Click(object sender, ImageClickEventArgs e)
    {
        if (!SaveChgReqType()) return;
        // tbCurrentTypeIdH was set by SaveChgReqType to the saved id, so a renamed or newly added
        // type is passed under its new id.
        Response.Redirect("LibChgReqTypeCabTemplate.aspx?sys_change_requesttype_id=" + Server.UrlEncode(tbCurrentTypeIdH.Text));
    }

    protected void imgTaskTemplate_Click(object sender, ImageClickEventArgs e)
    {
        if (!SaveChgReqType()) return;
        Response.Redirect("LibChgReqTypeTaskTemplate.aspx?sys_change_requesttype_id=" + Server.UrlEncode(tbCurrentTypeIdH.Text));
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        SaveChgReqType();
    }

    protected bool SaveChgReqType()
    {
        if (!LayUtil.IsValidName(textTypeName.Text))
        {
            ShowMsg("Name can only consist of Characters and Numbers.");
            return false;
        }

        RadTreeNode selectedNode = treeChgReqTypes.SelectedNode;
        if (selectedNode == null)
        {
            ShowMsg("Please select parent " + Application["apprequesttypeterm"]);
            return false;
        }

        // Update mode also applies when OP was never set. The new id is the parent id + "/" + the
        // name, or just the name under the root; for example, "Hardware/Disk" renamed to "SSD"
        // becomes "Hardware/SSD".
        if (ViewState["OP"] == null || ViewState["OP"].ToString() == "Update")
        {
            string strValue = textTypeName.Text;
            string strParent = "";
            if (selectedNode.ParentNode != null && selectedNode.ParentNode.Value != "")
            {
                strValue = selectedNode.ParentNode.Value + "/" + strValue;
                strParent = selectedNode.ParentNode.Value;
            }
            tbCurrentTypeIdH.Text = strValue;

            // A rename happens only when the name changed. After an existence check,
            // UpdReqTypeName gets the new id, the old id and the parent id. The node's children
            // are then reloaded, because their ids start with its path.
            if (textTypeName.Text != selectedNode.Text)
            {
                if (LibChgReqTypeDA.CheckExist(strValue))
                {
                    ShowMsg("You already have this Change Request Type established on the node.");
                    return false;
                }

                if (LibChgReqTypeDA.UpdReqTypeName(strValue, selectedNode.Value, strParent, listAutoPop.SelectedValue, sys_userH.Text))
                {
                    ViewState["sys_change_requesttype_id"] = strValue;
                    selectedNode.Value = strValue;
                    selectedNode.Text = textTypeName.Text;
                    selectedNode.Nodes.Clear();
                    LoadSubTree(selectedNode.Value, selectedNode);
                    lbSaveMsg.Text = "Saved.";
                }
                else
                {
                    ShowMsg("Failed to save.");
                    return false;
                }
            }

            // Runs whether or not a rename happened, storing the approval status, assign type and
            // assignee under the current id.
            if (LibChgReqTypeDA.UpdReqType(strValue, listApprovalStatus.SelectedValue, listAutoPop.SelectedValue, sys_userH.Text))
            {
                ViewState["sys_requesttype_id"] = strValue;
                lbSaveMsg.Text = "Saved.";
            }

            else
            {
                ShowMsg("Failed to save.");
                return false;
            }

            textAssignedAnalyst.Text = sys_userH.Text;
        }
        else
        {
            // In Add mode the selected node is the parent of the new type.
            if (textTypeName.Text == "")
            {
                ShowMsg("Type Name cannot be empty.");
                return false;
            }

            // For example, parent "Hardware" and name "Printer" give "Hardware/Printer"; directly
            // under the root the id is just "Printer".
            string strValue = selectedNode.Value + "/" + textTypeName.Text;
            if (selectedNode.Value == "")
            {
                strValue = textTypeName.Text;
            }
            tbCurrentTypeIdH.Text = strValue;

            if (LibChgReqTypeDA.CheckExist(strValue))
            {
                ShowMsg("You already have this Change Request Type established on the node.");
                return false;
            }

            // After the insert, the parent's children are reloaded. Because ViewState now holds
            // the new id, LoadSubTree selects the new child; OP becomes Update only after that.
            if (LibChgReqTypeDA.InsReqType(strValue, selectedNode.Value, listApprovalStatus.SelectedValue, selectedNode.Level, listAutoPop.SelectedValue, sys_userH.Text))
            {
                ViewState["sys_change_requesttype_id"] = strValue;
                selectedNode.Selected = false;
                selectedNode.Nodes.Clear();
                LoadSubTree(selectedNode.Value, selectedNode);
                textAssignedAnalyst.Text = sys_userH.Text;
                ViewState["OP"] = "Update";
            }
            else
            {
                ShowMsg("Failed to save.");
                return false;
            }
        }
        return true;
    }

    protected void btnAddClient_Click(object sender, ImageClickEventArgs e)
    {
        // Clears the form and enters Add mode; whichever node is selected at save time becomes the
        // parent.
        pnContent.Visible = true;
        textTypeName.Text = "";
        listApprovalStatus.SelectedItemIndex = 0;
        listAutoPop.SelectedItemIndex = 0;
        textAssignedAnalyst.Text = "";
        sys_userH.Text = "";
        textTypeName.Focus();
        ViewState["OP"] = "Add";
    }

    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        // Every validation or failure message on this page opens the same modal dialog.
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    protected void imgCancel_Click(object sender, ImageClickEventArgs e)
    {
        pnContent.Visible = false;
        // Resets the mode; the next node click sets it back to Update.
        ViewState["OP"] = "";
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        RadTreeNode selectedNode = treeChgReqTypes.SelectedNode;
        if (selectedNode == null)
        {
            ShowMsg("Please select " + Application["apprequesttypeterm"]);
            return;
        }
        string strValue = selectedNode.Value;
        // A type is deleted only when it has no child types and no Change uses it; both checks run
        // before anything is removed.
        DataSet ds = LibChgReqTypeDA.GetChgReqTypeNodes(strValue);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            ShowMsg("You cannot delete this item until you have deleted all the items children.");
            return;
        }
        ds = ChangeDA.GetChgByChgReqType(strValue);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            ShowMsg("You cannot delete this item as it is in use on a Change.");
            return;
        }

        if (LibChgReqTypeDA.DelItemByReqType(strValue))
        {
            // After a delete, the selection moves to the parent, or for a top-level node to a
            // neighbouring sibling.
            RadTreeNode parentNode = selectedNode.ParentNode;
            if (parentNode != null)
            {
                parentNode.Nodes.Remove(selectedNode);
                parentNode.Selected = true;
            }
            else
            {
                RadTreeNode nextNode = selectedNode.Next;
                if (nextNode == null) nextNode = selectedNode.Prev;
                treeChgReqTypes.Nodes.Remove(selectedNode);
                nextNode.Selected = true;
            }
            pnContent.Visible = false;
        }
        else
        {
            ShowMsg("Failed to delete.");
        }
    }

    protected void imgDragDrop_Click(object sender, ImageClickEventArgs e)
    {
        dialogDragDrop.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        // An empty source value means no drop is pending.
        if (textSrcNodeH.Text == "") return;
        RadTreeNode sourceNode = treeChgReqTypes.FindNodeByValue(textSrcNodeH.Text);
        RadTreeNode destNode = treeChgReqTypes.FindNodeByValue(textDesNodeH.Text);
        if (sourceNode == null || destNode == null)
        {
            return;
        }

        if (radioSub.Checked)
        {
            // If the source is already a direct child of the destination, nothing is done.
            if (sourceNode.ParentNode == destNode) return;
            string newValue = sourceNode.Text;
            // Dropped on the root, the new id is just the source's name; otherwise it is the
            // destination id + "/" + the name. For example, "Software/Mail" dropped on "Hardware"
            // becomes "Hardware/Mail".
            if (destNode.ParentNode != null)
            {
                newValue = destNode.Value + "/" + sourceNode.Text;
            }

            string srcValue = sourceNode.Value;
            if (LibChgReqTypeDA.DragDropSub(newValue, srcValue, destNode.Value))
            {
                if (sourceNode.ParentNode != null)
                {
                    sourceNode.ParentNode.Nodes.Remove(sourceNode);
                }
                else
                {
                    treeChgReqTypes.Nodes.Remove(sourceNode);
                }
                // The destination's children are reloaded from the data, so the moved node and its
                // descendants appear under their new ids.
                destNode.Nodes.Clear();
                LoadSubTree(destNode.Value, destNode);
                destNode.Selected = true;
            }
            else
            {
                ShowMsg("Failed to move.");
            }
        }
        else if (radioMerge.Checked)
        {
            // Merging from or into the root is refused, since the root has no record.
            if (sourceNode.Value == "" || destNode.Value == "")
            {
                ShowMsg("Cannot merge to root node.");
                return;
            }

            string destValue = destNode.Value;
            string srcValue = sourceNode.Value;

            // On success the source node disappears and the destination's subtree is rebuilt from
            // the data.
            if (LibChgReqTypeDA.DragDropMerge(destValue, srcValue, destNode.Value))
            {
                if (sourceNode.ParentNode != null)
                {
                    sourceNode.ParentNode.Nodes.Remove(sourceNode);
                }
                else
                {
                    treeChgReqTypes.Nodes.Remove(sourceNode);
                }
                destNode.Nodes.Clear();
                LoadSubTree(destNode.Value, destNode);
                destNode.Selected = true;
            }
            else
            {
                ShowMsg("Failed to merge.");
            }
        }
    }

    protected void ExpandTree(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // A missing value or "true" means this click expands; the flag then flips so the next
        // click collapses.
        if (ViewState["TreeExpand"] == null || ViewState["TreeExpand"].ToString() == "true")
        {
            imgExpand.ImageUrl = "Application_Images/Custom/Collapse_all.png";
            treeChgReqTypes.ExpandAllNodes();
            ViewState["TreeExpand"] = "false";
            imgExpand.ToolTip = "Collapse All";
        }
        else
        {
            pnContent.Visible = false;
            imgExpand.ImageUrl = "Application_Images/Custom/expand_all.png";
            // Collapsing keeps the root expanded so the top-level types stay visible, and hides
            // the edit panel.
            treeChgReqTypes.CollapseAllNodes();
            if (treeChgReqTypes.Nodes.Count > 0)
            {
                treeChgReqTypes.Nodes[0].Expanded = true;
            }
            ViewState["TreeExpand"] = "true";
            imgExpand.ToolTip = "Expand All";
        }
    }

    protected void listAutoPop_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        // Choosing any option other than "3" clears both the saved and the shown assignee.
        if (listAutoPop.SelectedValue == "3")
        {
            imgSelUser.Visible = true;
        }
        else
        {
            imgSelUser.Visible = false;
            sys_userH.Text = "";
            textAssignedAnalyst.Text = "";
        }
    }

}
