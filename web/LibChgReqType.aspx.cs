/*
 * Runs the admin page for a hierarchy of change request types shown as a tree, with a side panel
 * for editing the selected type. Each type id is a path string in which a child's id is its
 * parent's id, a "/" and its own name, and the tree's root node has the empty value. Page_Load
 * builds the tree once. Clicks on nodes fill the panel through ClickNode, and SaveChgReqType
 * inserts or updates according to ViewState["OP"]. Delete and drag-drop handlers change the data
 * first and then reload the affected branch with LoadSubTree. Hidden text boxes carry node ids and
 * the chosen user between postbacks.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;

public partial class LibChgReqType : System.Web.UI.Page 
{
	protected void Page_Load(object sender, System.EventArgs e)
    {
        // The admin login check runs before anything else, on every request.
        LayUtil.CheckLoginAdmin(Session, Response);

        // The tree and lists are built only on the first request; postbacks reuse what the
        // controls kept.
        if (!IsPostBack)
        {
            InitMyCtrl();
            LoadTypesTree();
        }
	}

	private void InitMyCtrl()
    {
        // The requested type id is kept so that LoadSubTree can preselect and open that node while
        // it builds the tree.
        ViewState["sys_change_requesttype_id"] = Server.UrlDecode(LayUtil.GetQueryString(Request, "sys_change_requesttype_id"));

        //approval status
        Infragistics.Web.UI.ListControls.DropDownItem li;
        li = new Infragistics.Web.UI.ListControls.DropDownItem("Pending","Pending");
        this.listApprovalStatus.Items.Add(li);
        li = new Infragistics.Web.UI.ListControls.DropDownItem("Rejected", "Rejected");
        this.listApprovalStatus.Items.Add(li);
        li = new Infragistics.Web.UI.ListControls.DropDownItem("Approved", "Approved");
        this.listApprovalStatus.Items.Add(li);
        this.listApprovalStatus.SelectedItemIndex = 0;


        //auto assignment
        li = new Infragistics.Web.UI.ListControls.DropDownItem("(None)","0");
        this.listAutoPop.Items.Add(li);
        li = new Infragistics.Web.UI.ListControls.DropDownItem("Use Specified " + Application["appuserterm"], "3");
        this.listAutoPop.Items.Add(li);

        this.lbTTL.Text = "Manage Change Request Type";
        this.imgTaskTemplate.ToolTip = "Manage " + Application["appactionterm"].ToString() + " Template";
        this.imgCabGroup.ToolTip = "Manage Approval Cab group Template";

        // The edit panel and all dialogs start hidden, and the panel is shown only when a real
        // type is clicked or added.
        pnContent.Visible = false;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        dialogDragDrop.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        //set font
        LayUtil.SetFont(this.form1, Application);
    }

    private void LoadTypesTree()
    {
        // The empty-valued root lets top-level types be handled like any other parent: inserting
        // under it produces an id with no prefix.
        this.treeChgReqTypes.Nodes.Clear();

        //root node
        Telerik.Web.UI.RadTreeNode rootNode = new Telerik.Web.UI.RadTreeNode();
        rootNode.Text = "Change Request Type";
        rootNode.Value = "";
        this.treeChgReqTypes.Nodes.Add(rootNode);

        DataSet ds = LibChgReqTypeDA.GetChgReqTypeNodes("");

        LoadSubTree("", rootNode);

        rootNode.Expanded = true;

    }

    /// <summary>
    /// Recursively adds every descendant of strParent under pNode, one data query per node, so a
    /// full tree of N types costs N+1 queries.
    /// </summary>
    private void LoadSubTree(string strParent, Telerik.Web.UI.RadTreeNode pNode)
    {
        DataSet ds = LibChgReqTypeDA.GetChgReqTypeNodes(strParent);

        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            Telerik.Web.UI.RadTreeNode node = new Telerik.Web.UI.RadTreeNode();
            String strVal = dr["sys_change_requesttype_id"].ToString();
            node.Value = strVal;
            // The node shows only the last path segment: for parent "Hardware" and child id
            // "Hardware/Server", the text is the id minus the parent length plus one, giving
            // "Server". This relies on each child id starting with its parent id and one
            // separator.
            if (strParent != "")
            {
                node.Text = strVal.Substring(strParent.Length + 1);
            }
            else
            {
                node.Text = strVal;
            }

            pNode.Nodes.Add(node);

            // When the node matches the requested id, it is selected, its ancestors are opened and
            // the panel is filled at once.
            if (ViewState["sys_change_requesttype_id"].ToString() == node.Value)
            {
                node.Selected = true;
                node.ExpandParentNodes();
                node.Expanded = true;
                ClickNode();
            }
            // Recursion goes on with the full id, so grandchildren strip the whole
            // "Hardware/Server" prefix.
            LoadSubTree(strVal,node);
        }
    }

    protected void treeRequestTypes_SelectionChanged(object sender, Infragistics.Web.UI.NavigationControls.DataTreeSelectionEventArgs e)
    {
    }

    protected void treeChgReqTypes_NodeDrop(object sender, Telerik.Web.UI.RadTreeNodeDragDropEventArgs e)
    {
        Telerik.Web.UI.RadTreeNode sourceNode = e.SourceDragNode;
        Telerik.Web.UI.RadTreeNode destNode = e.DestDragNode;
        if (destNode == null)
        {
            return;
        }

        // A node cannot move under its own descendant, because that would make a cycle in the path
        // ids.
        if (sourceNode.IsAncestorOf(destNode))
        {
            ShowMsg("Cannot drop in descendant node.");
            return;
        }

        radioSub.Text = "Make '" + sourceNode.Text + "' sub-category of '" + destNode.Text + "'";
        radioMerge.Text = "Merge '" + sourceNode.Text + "' with '" + destNode.Text + "'";

        // The ids go into hidden boxes because the move happens on a later postback, after the
        // user picks sub-category or merge in the dialog.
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
        Telerik.Web.UI.RadTreeNode curNode = this.treeChgReqTypes.SelectedNode;

        // The root node has no record of its own, so selecting it only hides the panel.
        if (curNode.Value == "")
        {
            this.pnContent.Visible = false;
            return;
        }

        // In Add mode the form holds the new entry, and a node click must not overwrite it.
        if (ViewState["OP"] != null && ViewState["OP"].ToString() == "Add")
        {
            return;
        }

        this.lbSaveMsg.Text = "";
        this.pnContent.Visible = true;

        String strType = curNode.Text;
        String strTypeId = curNode.Value;

        DataSet ds = LibChgReqTypeDA.GetReqTypeInfo(strTypeId);

        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
        {
            return;
        }

        this.textTypeName.Text = strType;

        DataRow dr = ds.Tables[0].Rows[0];

        // An empty approval status leaves the list on its current choice rather than clearing it.
        if (dr["sys_approvalstatus"].ToString() != "")
        {
            this.listApprovalStatus.SelectedValue = dr["sys_approvalstatus"].ToString();
        }
        // A blank assignment type is shown as "(None)" ("0"), and only "3" shows the user picker.
        if (dr["sys_change_requesttype_assigntype"].ToString() == "")
        {
            this.listAutoPop.SelectedValue = "0";
        }
        else
        {
            this.listAutoPop.SelectedValue = dr["sys_change_requesttype_assigntype"].ToString();
        }
        if (listAutoPop.SelectedValue == "3")
        {
            imgSelUser.Visible = true;
        }
        else
        {
            imgSelUser.Visible = false;
        }

        this.textAssignedAnalyst.Text = dr["sys_change_requesttype_assignto"].ToString();
        // sys_userH holds the assigned user that is sent to the data layer on save; the visible
        // text box only displays it.
        this.sys_userH.Text = this.textAssignedAnalyst.Text;

        this.textTypeName.Focus();

        // Once the panel shows an existing type, a later save updates that type instead of
        // inserting one.
        this.ViewState["OP"] = "Update";
       
    }

    protected void imgCabGroup_Click(object sender, ImageClickEventArgs e)
    {
        // The type is saved first so that the page redirected to gets the current id, which
        // tbCurrentTypeIdH holds after a save.
        if (!SaveChgReqType())
            return;
        Response.Redirect("LibChgReqTypeCabTemplate.aspx?sys_change_requesttype_id=" + Server.UrlEncode(tbCurrentTypeIdH.Text));
    }

    

    protected void imgTaskTemplate_Click(object sender, ImageClickEventArgs e)
    {
        if (!SaveChgReqType())
            return;
        Response.Redirect("LibChgReqTypeTaskTemplate.aspx?sys_change_requesttype_id=" + Server.UrlEncode(tbCurrentTypeIdH.Text));
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        SaveChgReqType();
    }

    /// <summary>
    /// Returns true only when the insert or update reached the data layer. Any failure shows a
    /// message through ShowMsg and returns false, which stops the redirecting callers.
    /// </summary>
    protected Boolean SaveChgReqType()
    {
        if (!LayUtil.IsValidName(textTypeName.Text))
        {
            ShowMsg("Name can only consist of Characters and Numbers.");
            return false;
        }

        Telerik.Web.UI.RadTreeNode curNode = this.treeChgReqTypes.SelectedNode;
        // Insert uses the selected node as the parent, and update uses it as the type itself, so a
        // selection is needed in both cases.
        if (curNode == null)
        {
            ShowMsg("Please select parent " + Application["apprequesttypeterm"]);
            return false;
        }

        // Only a missing OP or "Update" takes this branch; "Add" and the empty string left by
        // Cancel both lead to an insert.
        if (ViewState["OP"] == null || ViewState["OP"].ToString() == "Update")
        {

            String strReqType = textTypeName.Text;
            String strParent = "";

            // The new id is rebuilt from the parent id and the edited name, so renaming "Server"
            // under "Hardware" to "Host" gives "Hardware/Host". Directly under the root it is just
            // the name.
            if (curNode.ParentNode != null && curNode.ParentNode.Value != "")
            {
                strReqType = curNode.ParentNode.Value + "/" + strReqType;
                strParent = curNode.ParentNode.Value;
            }

            tbCurrentTypeIdH.Text = strReqType;

            // A rename needs its own call, with the old id curNode.Value, and a duplicate check on
            // the new path. An unchanged name skips both.
            if (textTypeName.Text != curNode.Text)
            {
                if (LibChgReqTypeDA.CheckExist(strReqType))
                {
                    ShowMsg("You already have this Change Request Type established on the node.");
                    return false;
                }

                //update name
                if (LibChgReqTypeDA.UpdReqTypeName(strReqType, curNode.Value, strParent, listAutoPop.SelectedValue, sys_userH.Text))
                {
                    ViewState["sys_change_requesttype_id"] = strReqType;
                    curNode.Value = strReqType;
                    curNode.Text = textTypeName.Text;

                    //delete sub nodes
                    curNode.Nodes.Clear();

                    //create sub nodes
                    LoadSubTree(curNode.Value, curNode);

                    this.lbSaveMsg.Text = "Saved.";
                }
                else
                {
                    ShowMsg("Failed to save.");
                    return false;
                }
            }

            //update
            if (LibChgReqTypeDA.UpdReqType(strReqType, listApprovalStatus.SelectedValue, listAutoPop.SelectedValue, sys_userH.Text))
            {
                ViewState["sys_requesttype_id"] = strReqType;
                this.lbSaveMsg.Text = "Saved.";
            }
            else
            {
                ShowMsg("Failed to save.");
                return false;
            }

            textAssignedAnalyst.Text = this.sys_userH.Text;
        }
        else
        {
            //insert
            if (this.textTypeName.Text == "")
            {
                ShowMsg("Type Name cannot be empty.");
                return false;
            }

            //version
            String strReqType = curNode.Value + "/" + textTypeName.Text;
            if (curNode.Value == "")
            {
                strReqType = textTypeName.Text;
            }
            tbCurrentTypeIdH.Text = strReqType;

            //check if exist
            if (LibChgReqTypeDA.CheckExist(strReqType))
            {
                ShowMsg("You already have this Change Request Type established on the node.");
                return false;
            }

            //insert
            if (LibChgReqTypeDA.InsReqType(strReqType, curNode.Value, listApprovalStatus.SelectedValue, curNode.Level, listAutoPop.SelectedValue, sys_userH.Text))
            {
                ViewState["sys_change_requesttype_id"] = strReqType;

                //refresh
                curNode.Nodes.Clear();
                LoadSubTree(curNode.Value, curNode);

                textAssignedAnalyst.Text = this.sys_userH.Text;

                // If the new node is found it becomes the selection and OP turns to "Update", so
                // the next save edits it. If it is not found, OP stays empty and the next save
                // inserts again.
                ViewState["OP"] = "";
                Telerik.Web.UI.RadTreeNode newNode = this.treeChgReqTypes.FindNodeByValue(strReqType);
                if (newNode != null)
                {
                    curNode.Selected = false;
                    newNode.Selected = true;
                    ViewState["OP"] = "Update";
                }
                return true;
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
        // Clears the form and enters Add mode; the currently selected node becomes the parent of
        // the type that will be inserted.
        this.pnContent.Visible = true;

        //clear all
        textTypeName.Text = "";
        listApprovalStatus.SelectedItemIndex = 0;
        listAutoPop.SelectedItemIndex = 0;
        textAssignedAnalyst.Text = "";
        sys_userH.Text = "";

        //focus
        textTypeName.Focus();

        ViewState["OP"] = "Add";

    }

    /// <summary>
    /// Shows a message in the modal dialog; used for validation and failure messages throughout the
    /// page.
    /// </summary>
    private void ShowMsg(String strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    protected void imgCancel_Click(object sender, ImageClickEventArgs e)
    {
        this.pnContent.Visible = false;
        // Leaving Add mode lets node clicks fill the panel again.
        ViewState["OP"] = "";
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        Telerik.Web.UI.RadTreeNode curNode = this.treeChgReqTypes.SelectedNode;
        if (curNode == null)
        {
            ShowMsg("Please select " + Application["apprequesttypeterm"]);
            return;
        }

        String strReqType = curNode.Value;

        //check if child
        DataSet ds = LibChgReqTypeDA.GetChgReqTypeNodes(strReqType);
        // A type with children cannot be deleted, because their path ids depend on it.
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            ShowMsg("You cannot delete this item until you have deleted all the items children.");
            return;
        }

        //check if used
        DataSet pds = ChangeDA.GetChgByChgReqType(strReqType);
        if (pds != null && pds.Tables.Count > 0 && pds.Tables[0].Rows.Count > 0)
        {
            ShowMsg("You cannot delete this item as it is in use on a Change.");
            return;
        }

        if (LibChgReqTypeDA.DelItemByReqType(strReqType))
        {
            //update tree
            Telerik.Web.UI.RadTreeNode parNode = curNode.ParentNode;

            // After a delete the selection moves to the parent. A node with no parent hands the
            // selection to its next sibling, or to the previous one if it was last.
            if (parNode != null)
            {
                parNode.Nodes.Remove(curNode);
                parNode.Selected = true;
            }
            else
            {
                Telerik.Web.UI.RadTreeNode parNextNode = curNode.Next;
                if (parNextNode == null)
                {
                    parNextNode = curNode.Prev;
                }
                this.treeChgReqTypes.Nodes.Remove(curNode);
                parNextNode.Selected = true;
            }

            this.pnContent.Visible = false;
        }
        else
        {
            ShowMsg("Failed to delete.");
        }

    }

    protected void imgDragDrop_Click(object sender, ImageClickEventArgs e)
    {
        dialogDragDrop.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        // An empty source means no drop has been staged since the page loaded.
        if (textSrcNodeH.Text == "")
        {
            return;
        }

        Telerik.Web.UI.RadTreeNode srcNode =this.treeChgReqTypes.FindNodeByValue(textSrcNodeH.Text);
        Telerik.Web.UI.RadTreeNode desNode = this.treeChgReqTypes.FindNodeByValue(textDesNodeH.Text);

        if (srcNode == null || desNode == null)
        {
            return;
        }

        if (radioSub.Checked)
        {
            //check if parent
            if (srcNode.ParentNode == desNode)
            {
                return;
            }

            //version str
            String strNewVer = srcNode.Text;

            // A destination with no parent is the root, so the moved type becomes top level and
            // keeps its bare name. Otherwise "Server" dropped on "Network" becomes
            // "Network/Server".
            if (desNode.ParentNode != null)
            {
                strNewVer = desNode.Value + "/" + srcNode.Text;
            }

            String strOldVer = srcNode.Value;

            if (LibChgReqTypeDA.DragDropSub(strNewVer, strOldVer, desNode.Value))
            {
                //update tree
                if (srcNode.ParentNode != null)
                {
                    srcNode.ParentNode.Nodes.Remove(srcNode);
                }
                else
                {
                    this.treeChgReqTypes.Nodes.Remove(srcNode);
                }

                // The source leaves its old place in the tree, and the destination branch is
                // reloaded from the data so that the moved type and its descendants show their new
                // ids.
                desNode.Nodes.Clear();
                LoadSubTree(desNode.Value, desNode);
                desNode.Selected = true;
            }
            else
            {
                ShowMsg("Failed to move.");
            }
            return;
        }

        if (radioMerge.Checked)
        {
            // Merging needs two real types; the root has no record to merge into.
            if (srcNode.Value == "" || desNode.Value == "")
            {
                ShowMsg("Cannot merge to root node.");
                return;
            }

            //version str
            String strSrcVer = desNode.Value;
            String strOldVer = srcNode.Value;

            if (LibChgReqTypeDA.DragDropMerge(strSrcVer, strOldVer, desNode.Value))
            {
                //update tree
                if (srcNode.ParentNode != null)
                {
                    srcNode.ParentNode.Nodes.Remove(srcNode);
                }
                else
                {
                    this.treeChgReqTypes.Nodes.Remove(srcNode);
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

    protected void ExpandTree(Object sender, ImageClickEventArgs e)
    {
        // A missing flag counts as "true", so the first click expands the whole tree and every
        // click after that switches between the two states.
        if (ViewState["TreeExpand"] == null || ViewState["TreeExpand"].ToString() == "true")
        {
            this.imgExpand.ImageUrl = "Application_Images/Custom/Collapse_all.png";
            this.treeChgReqTypes.ExpandAllNodes();
            ViewState["TreeExpand"] = "false";
            imgExpand.ToolTip = "Collapse All";
        }
        else
        {
            this.pnContent.Visible = false;
            this.imgExpand.ImageUrl = "Application_Images/Custom/expand_all.png";
            this.treeChgReqTypes.CollapseAllNodes();
            // After collapsing, the root is opened again so that top-level types stay visible.
            if (this.treeChgReqTypes.Nodes.Count > 0)
            {
                this.treeChgReqTypes.Nodes[0].Expanded = true;
            }
            ViewState["TreeExpand"] = "true";
            imgExpand.ToolTip = "Expand All";
        }
    }

    protected void listAutoPop_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        if (this.listAutoPop.SelectedValue == "3") //Use specified analyst
        {
            this.imgSelUser.Visible = true;
        }
        else
        {
            // Choosing anything but a specified user also clears the stored user, so a later save
            // sends an empty assignee.
            this.imgSelUser.Visible = false;
            this.sys_userH.Text = "";
            this.textAssignedAnalyst.Text = "";
        }
    }


}
