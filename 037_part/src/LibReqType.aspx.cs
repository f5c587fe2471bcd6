/*
 * Admin page for maintaining a hierarchy of request types shown in a tree, where each type's ID is
 * its full slash-separated path from the top level. Page_Load fills the drop-downs and builds the
 * tree once, and LoadSubTree rebuilds branches after saves, deletes and drag-drop moves,
 * reselecting the node whose ID is held in ViewState["sys_requesttype_id"] and loading its form
 * through ClickNode. ViewState["OP"] tracks whether the edit panel is adding a child ("Add") or
 * editing the selected node ("Update"), and SaveReqType branches on it. Drag-drop spans two
 * postbacks: NodeDrop stores the node IDs in hidden text boxes, and the dialog button applies the
 * chosen move or merge.
 */
using System;
using System.Web;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Profile;
using System.Data;
using System.Linq;
using Telerik.Web.UI;
using Infragistics.Web.UI.ListControls;

public partial class Admin_LibReqType : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, before any handler touches the data.
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            // InitMyCtrl must run before LoadTypesTree, because LoadSubTree compares each node
            // against ViewState["sys_requesttype_id"], which InitMyCtrl sets from the query
            // string.
            InitMyCtrl();
            LoadTypesTree();
        }
    }

    private void InitMyCtrl()
    {
        // Holds the type to preselect when the tree is built; when a node's value matches it,
        // LoadSubTree selects that node and loads its details.
        ViewState["sys_requesttype_id"] = LayUtil.GetQueryString(Request, "sys_requesttype_id");

        Session["reqclassname"] = "";
        Session["reqSetting"] = "";

        // Every drop-down starts with a "(None)" entry whose value is "0"; ClickNode maps an empty
        // stored value to it, and the add form resets to it by selecting index 0.
        DropDownItem dropItem = new DropDownItem("(None)", "0");
        listPriority.Items.Add(dropItem);
        DataSet daresult = LibPriorityDA.GetPriorityInfo("");
        if (daresult != null && daresult.Tables.Count > 0 && daresult.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow row in daresult.Tables[0].Rows)
            {
                // Priority IDs serve as both display text and value, so SelectedValue can be set
                // straight from the stored ID.
                dropItem = new DropDownItem(row["sys_priority_id"].ToString(), row["sys_priority_id"].ToString());
                listPriority.Items.Add(dropItem);
            }
        }

        // These are fixed assignment choices; value "3" means a specified user and is the only one
        // that shows the user picker (see ClickNode and listAutoPop_ValueChanged).
        dropItem = new DropDownItem("(None)", "0");
        listAutoPop.Items.Add(dropItem);
        dropItem = new DropDownItem("Use " + Application["appsiteterm"] + " " + Application["appuserterm"], "1");
        listAutoPop.Items.Add(dropItem);
        dropItem = new DropDownItem("Use " + Application["appeclientterm"] + " " + Application["appuserterm"], "2");
        listAutoPop.Items.Add(dropItem);
        dropItem = new DropDownItem("Use Specified " + Application["appuserterm"], "3");
        listAutoPop.Items.Add(dropItem);

        dropItem = new DropDownItem("(None)", "0");
        ddRqCls.Items.Add(dropItem);
        DataSet daresult_class = LibPriorityDA.GetRequestClass();
        if (daresult_class != null && daresult_class.Tables.Count > 0 && daresult_class.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow row in daresult_class.Tables[0].Rows)
            {
                dropItem = new DropDownItem(row["sys_requestclass_id"].ToString(), row["sys_requestclass_id"].ToString());
                ddRqCls.Items.Add(dropItem);
            }
        }

        lbTTL.Text = "Manage " + Application["apprequesttypeterm"].ToString();
        imgTaskTemplate.ToolTip = "Manage " + Application["appactionterm"].ToString() + " Template";
        lbDefPriority.Text = "Default " + Application["apppriorityterm"];

        // The edit panel and all dialogs start hidden; the panel appears only when a node is
        // clicked or Add is pressed.
        pnContent.Visible = false;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDragDrop.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        LayUtil.SetFont(form1, Application);
    }

    private void LoadTypesTree()
    {
        treeReqTypes.Nodes.Clear();
        // The root node's value is empty, which ClickNode treats as "no type" and which the save
        // and drag-drop code use to build top-level IDs without a leading slash.
        RadTreeNode rootNode = new RadTreeNode();
        rootNode.Text = Application["apprequesttypeterm"].ToString();
        rootNode.Value = "";
        treeReqTypes.Nodes.Add(rootNode);

        LibReqClassBR.GetRequestTypeNodes("");
        LoadSubTree("", rootNode);
        rootNode.Expanded = true;
    }

    private void LoadSubTree(string strParent, RadTreeNode pNode)
    {
        // Fetches the direct children of strParent; an empty parent yields the top-level types.
        DataSet dsResult = LibReqClassBR.GetRequestTypeNodes(strParent);
        foreach (DataRow row in dsResult.Tables[0].Rows)
        {
            RadTreeNode newNode = new RadTreeNode();

            string strID = row["sys_requesttype_id"].ToString();
            newNode.Value = strID;
            // Child IDs contain the parent ID plus a slash, so the label strips that prefix:
            // parent "Hardware" (8 characters) and ID "Hardware/Printer" give Substring(9) =
            // "Printer". Top-level IDs are shown whole.
            if (strParent != "" && strID.Length > strParent.Length)
            {
                newNode.Text = strID.Substring(strParent.Length + 1);
            }
            else
            {
                newNode.Text = strID;
            }

            pNode.Nodes.Add(newNode);
            // Reselects the node saved in ViewState, opening its ancestors and loading its details
            // into the form.
            if (ViewState["sys_requesttype_id"].ToString() == newNode.Value)
            {
                newNode.Selected = true;
                newNode.ExpandParentNodes();
                newNode.Expanded = true;
                ClickNode();
            }

            // Depth-first recursion, so each node in the subtree costs one data fetch.
            LoadSubTree(strID, newNode);
        }
    }

    protected void treeRequestTypes_SelectionChanged(object sender, Infragistics.Web.UI.NavigationControls.DataTreeSelectionEventArgs e)
    {
    }

    protected void treeReqTypes_NodeDrop(object sender, RadTreeNodeDragDropEventArgs e)
    {
        RadTreeNode srcNode = e.SourceDragNode;
        RadTreeNode desNode = e.DestDragNode;
        // Dropping a node into its own subtree would make it its own ancestor.
        if (srcNode.IsAncestorOf(desNode))
        {
            ShowMsg("Cannot drop in descendant node.");
            return;
        }
        radioSub.Text = "Make '" + srcNode.Text + "' sub-category of '" + desNode.Text + "'";
        radioMerge.Text = "Merge '" + srcNode.Text + "' with '" + desNode.Text + "'";
        // The dialog's button posts back separately, so the node IDs are kept in hidden text boxes
        // for imgDragDrop_Click to look up.
        textSrcNodeH.Text = srcNode.Value;
        textDesNodeH.Text = desNode.Value;
        dialogDragDrop.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    protected void treeReqTypes_NodeClick(object sender, RadTreeNodeEventArgs e)
    {
        ClickNode();
    }

    /// <summary>
    /// Loads the selected node's stored settings into the edit panel and switches the form to
    /// update mode.
    /// </summary>
    protected void ClickNode()
    {
        RadTreeNode currentNode = treeReqTypes.SelectedNode;
        string strValue = currentNode.Value;
        // The root node carries no record, so the panel is hidden instead.
        if (strValue == "")
        {
            pnContent.Visible = false;
            return;
        }

        // In add mode the blank form is kept; the clicked node only becomes the parent for the new
        // type.
        if (ViewState["OP"] != null && ViewState["OP"].ToString() == "Add")
        {
            return;
        }

        lbSaveMsg.Text = "";
        pnContent.Visible = true;

        string strName = currentNode.Text;
        string strID = currentNode.Value;
        DataSet dsResult = LibReqTypeDA.GetReqTypeInfo(strID);
        if (dsResult != null && dsResult.Tables.Count > 0 && dsResult.Tables[0].Rows.Count > 0)
        {
            textTypeName.Text = strName;
            DataRow row = dsResult.Tables[0].Rows[0];
            // Flags are stored as "1" when set; anything else, including a null field, clears the
            // box.
            if (row["sys_requesttypeincident"] == null || row["sys_requesttypeincident"].ToString() != "1")
            {
                chkIncident.Checked = false;
            }
            else
            {
                chkIncident.Checked = true;
            }

            // An empty stored value selects the "(None)" entry added in InitMyCtrl.
            if (row["sys_requestclass_id"].ToString() == "")
            {
                ddRqCls.SelectedValue = "0";
            }
            else
            {
                ddRqCls.SelectedValue = row["sys_requestclass_id"].ToString();
            }

            if (row["sys_priority_id"].ToString() == "")
            {
                listPriority.SelectedValue = "0";
            }
            else
            {
                listPriority.SelectedValue = row["sys_priority_id"].ToString();
            }

            if (row["sys_requesttype_assigntype"].ToString() == "")
            {
                listAutoPop.SelectedValue = "0";
            }
            else
            {
                listAutoPop.SelectedValue = row["sys_requesttype_assigntype"].ToString();
            }

            if (listAutoPop.SelectedValue == "3")
            {
                imgSelUser.Visible = true;
            }
            else
            {
                imgSelUser.Visible = false;
            }
            // sys_userH holds the user ID that saves send; textAssignedAnalyst only displays it.
            textAssignedAnalyst.Text = row["sys_requesttype_assignto"].ToString();
            sys_userH.Text = textAssignedAnalyst.Text;

            if (row["sys_donotemail"] == null || row["sys_donotemail"].ToString() != "1")
            {
                chkNotEmail.Checked = false;
            }
            else
            {
                chkNotEmail.Checked = true;
            }
            textTypeName.Focus();

            ViewState["OP"] = "Update";
        }
    }

    protected void imgTaskTemplate_Click(object sender, ImageClickEventArgs e)
    {
        // Saving first makes tbCurrentTypeIdH hold the full ID of the type, including one just
        // added or renamed; on any save failure the page stays put.
        if (!SaveReqType())
            return;
        Response.Redirect("LibReqTypeTaskTemplate.aspx?sys_requesttype_id=" + Server.UrlEncode(tbCurrentTypeIdH.Text));
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        SaveReqType();
    }

    /// <summary>
    /// Validates the form and writes it either as an update of the selected type or as a new child
    /// of it, depending on ViewState["OP"]; returns false after showing a message on any failure.
    /// </summary>
    protected bool SaveReqType()
    {
        if (!LayUtil.IsValidName(textTypeName.Text))
        {
            ShowMsg("Name can only consist of characters and numbers but must not include ' / '");
            return false;
        }
        // A slash separates levels in the type IDs, so a name containing one would break the
        // hierarchy.
        if (textTypeName.Text.Contains('/'))
        {
            ShowMsg("Name can only consist of characters and numbers but must not include ' / '");
            return false;
        }

        RadTreeNode selectedNode = treeReqTypes.SelectedNode;
        if (selectedNode == null)
        {
            ShowMsg("Please select parent " + Application["apprequesttypeterm"]);
            return false;
        }
        // A missing OP is treated as update.
        if (ViewState["OP"] == null || ViewState["OP"].ToString() == "Update")
        {
            string strTypeID = textTypeName.Text;
            string strParent = "";
            // The new ID keeps the node's parent path: parent "Hardware" and name "Printers" give
            // "Hardware/Printers"; under the root (empty value) the ID is just the name.
            if (selectedNode.ParentNode != null && selectedNode.ParentNode.Value != "")
            {
                strTypeID = selectedNode.ParentNode.Value + "/" + strTypeID;
                strParent = selectedNode.ParentNode.Value;
            }
            tbCurrentTypeIdH.Text = strTypeID;
            // Only a changed name needs the rename step; an unchanged name goes straight to
            // updating the settings.
            if (textTypeName.Text != selectedNode.Text)
            {
                if (LibReqTypeDA.CheckExist(strTypeID))
                {
                    ShowMsg("You already have this " + Application["apprequesttypeterm"] + " established on the node.");
                    return false;
                }

                // Passes the new ID and the node's current ID, along with the parent, assignment
                // choice and user.
                if (LibReqTypeDA.UpdReqTypeName(strTypeID, selectedNode.Value, strParent, listAutoPop.SelectedValue, sys_userH.Text))
                {
                    ViewState["sys_requesttype_id"] = strTypeID;

                    // The node now carries the new ID, and its children are reloaded from the
                    // store under that ID.
                    selectedNode.Value = strTypeID;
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

            string strIncident = "0";
            if (chkIncident.Checked)
            {
                strIncident = "1";
            }
            string strNotEmail = "0";
            if (chkNotEmail.Checked)
            {
                strNotEmail = "1";
            }
            // Runs after any rename, against the new ID.
            if (LibReqTypeDA.UpdReqType(strTypeID, strIncident, listPriority.SelectedValue, listAutoPop.SelectedValue, sys_userH.Text, strNotEmail, ddRqCls.SelectedValue))
            {
                ViewState["sys_requesttype_id"] = strTypeID;
                lbSaveMsg.Text = "Saved.";
            }
            else
            {
                ShowMsg("Failed to save.");
                return false;
            }
            // Keeps the displayed user in step with what was saved.
            textAssignedAnalyst.Text = sys_userH.Text;
        }
        else
        {
            // Add mode: the selected node is the parent of the new type.
            if (textTypeName.Text == "")
            {
                ShowMsg("Type Name cannot be empty.");
                return false;
            }

            // For example, parent "Hardware" and name "Scanners" give "Hardware/Scanners"; under
            // the root the ID is just "Scanners".
            string strTypeID = selectedNode.Value + "/" + textTypeName.Text;
            if (selectedNode.Value == "")
            {
                strTypeID = textTypeName.Text;
            }
            tbCurrentTypeIdH.Text = strTypeID;
            if (LibReqTypeDA.CheckExist(strTypeID))
            {
                ShowMsg("You already have this " + Application["apprequesttypeterm"] + " established on the node.");
                return false;
            }

            string strIncident = "0";
            if (chkIncident.Checked)
            {
                strIncident = "1";
            }

            string strNotEmail = "0";
            if (chkNotEmail.Checked)
            {
                strNotEmail = "1";
            }

            // The parent's tree level is passed along with its ID; a top-level node such as the
            // root is level 0.
            if (LibReqTypeDA.InsReqType(strTypeID, selectedNode.Value, strIncident, listPriority.SelectedValue, selectedNode.Level, listAutoPop.SelectedValue, sys_userH.Text, strNotEmail, ddRqCls.SelectedValue))
            {
                // Set before the reload so LoadSubTree selects the new node.
                ViewState["sys_requesttype_id"] = strTypeID;
                selectedNode.Nodes.Clear();
                LoadSubTree(selectedNode.Value, selectedNode);
                textAssignedAnalyst.Text = sys_userH.Text;
                // The reload selects the new item, so the form leaves add mode and the next save
                // updates that item.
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
        // Clears the form to defaults; index 0 in each drop-down is the "(None)" entry. The node
        // selected when Save is pressed becomes the parent.
        pnContent.Visible = true;
        textTypeName.Text = "";
        chkIncident.Checked = false;
        listPriority.SelectedItemIndex = 0;
        listAutoPop.SelectedItemIndex = 0;
        ddRqCls.SelectedItemIndex = 0;
        textAssignedAnalyst.Text = "";
        sys_userH.Text = "";
        chkNotEmail.Checked = false;
        textTypeName.Focus();
        ViewState["OP"] = "Add";
    }

    /// <summary>
    /// Only shows the dialog; callers still return on their own after calling it.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }

    protected void imgCancel_Click(object sender, ImageClickEventArgs e)
    {
        pnContent.Visible = false;
        // Clearing OP lets the next node click load its data again, since ClickNode skips loading
        // only in "Add" mode.
        ViewState["OP"] = "";
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        RadTreeNode node = treeReqTypes.SelectedNode;
        if (node == null)
        {
            ShowMsg("Please select " + Application["apprequesttypeterm"]);
            return;
        }

        string strID = node.Value;
        // Deletion is refused while the type has child types or is referenced by a request,
        // request template, problem or solution; each check reports its own message.
        DataSet dsResult = LibReqClassBR.GetRequestTypeNodes(strID);
        if (dsResult != null && dsResult.Tables.Count > 0 && dsResult.Tables[0].Rows.Count > 0)
        {
            ShowMsg("You cannot delete this item until you have deleted all the items children.");
            return;
        }

        DataSet dsRequest = RequestDA.GetReqByReqType(strID);
        if (dsRequest != null && dsRequest.Tables.Count > 0 && dsRequest.Tables[0].Rows.Count > 0)
        {
            ShowMsg("You cannot delete this item as it is in use on a " + Application["apprequestterm"] + ".");
            return;
        }

        DataSet dsReferTemplate = RequestDA.GetReqTemplateByReqType(strID);
        if (dsReferTemplate != null && dsReferTemplate.Tables.Count > 0 && dsReferTemplate.Tables[0].Rows.Count > 0)
        {
            ShowMsg("You cannot delete this item as it is in use on a " + Application["apprequestterm"] + " Template.");
            return;
        }

        DataSet dsProblem = ProblemDA.GetProblemByReqType(strID);
        if (dsProblem != null && dsProblem.Tables.Count > 0 && dsProblem.Tables[0].Rows.Count > 0)
        {
            ShowMsg("You cannot delete this item as it is in use on a Problem.");
            return;
        }

        DataSet dsResultSolu = SolutionDA.GetSoluByReqType(strID, "");
        if (dsResultSolu != null && dsResultSolu.Tables.Count > 0 && dsResultSolu.Tables[0].Rows.Count > 0)
        {
            ShowMsg("You cannot delete this item as it is in use on a " + Application["appsolutionterm"] + ".");
            return;
        }

        // Rows in linked tables keyed by the type ID are removed before the type itself; only the
        // last delete's result decides success.
        LibReqTypeDA.DelItemByReqType("requesttypeanalgroup", strID);
        LibReqTypeDA.DelItemByReqType("userrequesttype", strID);
        LibReqTypeDA.DelItemByReqType("emailkeywords", strID);
        LibReqTypeDA.DelItemByReqType("requesttypeactions", strID);
        LibReqTypeDA.DelItemByReqType("requesttypedeny", strID);
        if (LibReqTypeDA.DelItemByReqType("requesttype", strID))
        {
            // After removal the selection moves to the parent, or, for a node without a parent, to
            // the next sibling, or the previous one when it was last.
            RadTreeNode parentNode = node.ParentNode;
            if (parentNode != null)
            {
                parentNode.Nodes.Remove(node);

                parentNode.Selected = true;
            }
            else
            {
                RadTreeNode nextNode = node.Next;
                if (nextNode == null)
                    nextNode = node.Prev;

                treeReqTypes.Nodes.Remove(node);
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
        // Empty when no drop is pending.
        if (textSrcNodeH.Text == "")
            return;
        RadTreeNode srcNode = treeReqTypes.FindNodeByValue(textSrcNodeH.Text);
        RadTreeNode desNode = treeReqTypes.FindNodeByValue(textDesNodeH.Text);
        if (srcNode == null || desNode == null)
            return;

        if (radioSub.Checked)
        {
            // The node is already a direct child of the target, so nothing changes.
            if (srcNode.ParentNode == desNode)
                return;

            // The moved node keeps its label under the target's path: dragging "Hardware/Printers"
            // onto "Network" gives "Network/Printers"; onto the root node (no parent) it becomes
            // "Printers".
            string strNewID = srcNode.Text;
            if (desNode.ParentNode != null)
            {
                strNewID = desNode.Value + "/" + srcNode.Text;
            }
            string strOldID = srcNode.Value;
            if (LibReqTypeDA.DragDropSub(strNewID, strOldID, desNode.Value))
            {
                // On success the node leaves its old place and the target's children are reloaded,
                // so the moved branch appears under its new ID.
                if (srcNode.ParentNode != null)
                {
                    srcNode.ParentNode.Nodes.Remove(srcNode);
                }
                else
                {
                    treeReqTypes.Nodes.Remove(srcNode);
                }
                desNode.Nodes.Clear();
                LoadSubTree(desNode.Value, desNode);
                desNode.Selected = true;
            }
            else
            {
                ShowMsg("Failed to move.");
                return;
            }
        }
        else if (radioMerge.Checked)
        {
            // The root node has no record to merge.
            if (srcNode.Value == "" || desNode.Value == "")
            {
                ShowMsg("Cannot merge to root node.");
                return;
            }
            string parent = desNode.Value;
            string child = srcNode.Value;
            // The target's ID is passed as both the parent and the third argument, with the
            // dragged node's ID as the child.
            if (LibReqTypeDA.DragDropMerge(parent, child, desNode.Value))
            {
                if (srcNode.ParentNode != null)
                {
                    srcNode.ParentNode.Nodes.Remove(srcNode);
                }
                else
                {
                    treeReqTypes.Nodes.Remove(srcNode);
                }
                desNode.Nodes.Clear();
                LoadSubTree(desNode.Value, desNode);
                desNode.Selected = true;
            }
            else
            {
                ShowMsg("Failed to merge.");
            }
        }
    }

    protected void ExpandTree(object sender, ImageClickEventArgs e)
    {
        // A missing flag counts as "true", so the first click expands everything; the flag then
        // records what the next click will do.
        if (ViewState["TreeExpand"] == null || ViewState["TreeExpand"].ToString() == "true")
        {
            imgExpand.ImageUrl = "Application_Images/Custom/Collapse_all.png";
            treeReqTypes.ExpandAllNodes();
            ViewState["TreeExpand"] = "false";
            imgExpand.ToolTip = "Collapse All";
        }
        else
        {
            // Collapsing hides the edit panel and reopens only the root, so the top-level types
            // stay visible.
            pnContent.Visible = false;
            imgExpand.ImageUrl = "Application_Images/Custom/expand_all.png";
            treeReqTypes.CollapseAllNodes();
            if (treeReqTypes.Nodes.Count > 0)
                treeReqTypes.Nodes[0].Expanded = true;
            ViewState["TreeExpand"] = "true";
            imgExpand.ToolTip = "Expand All";
        }
    }

    protected void listAutoPop_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        // Only "Use Specified" (value 3) needs a chosen user; any other choice clears it, so saves
        // send an empty user.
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
