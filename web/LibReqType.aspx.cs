/*
 * An admin page that maintains a tree of request types, where each item's id is its full path with
 * levels joined by "/". On first load it fills the dropdowns, then builds the tree recursively by
 * asking for the children of each parent id. ViewState["OP"] holds the form mode: selecting a node
 * loads it and sets "Update", and the add button clears the form and sets "Add". SaveReqType reads
 * that flag to either rename and update the selected item or insert a child under it. Delete,
 * drag-and-drop move and merge all change stored data first, then rebuild the affected branch of
 * the tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using Infragistics.Web.UI;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.LayoutControls;
using Telerik.Web.UI;

public partial class Admin_LibReqType : System.Web.UI.Page
{
    /// <summary>
    /// Redeclares the inherited Profile property with the typed DefaultProfile by casting the
    /// context's profile.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }
    /// <summary>
    /// Redeclares ApplicationInstance with the typed global application class by casting the
    /// context's instance.
    /// </summary>
    protected new ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
       // Runs on every request, postbacks included, before any control is touched.
       LayUtil.CheckLoginAdmin(Session, Response);
            // Dropdown items and tree nodes are built only on the first request, so later handlers
            // depend on the controls keeping them across postbacks.
            if (!Page.IsPostBack)
            {
                InitMyCtrl();
                LoadTypesTree();
            }
       
    }

    private void InitMyCtrl()
    {
        // Must be set before LoadTypesTree, because LoadSubTree compares every node value against
        // it to preselect that item.
        this.ViewState["sys_requesttype_id"] = LayUtil.GetQueryString(Request, "sys_requesttype_id");
        Session["reqclassname"] = "";
        Session["reqSetting"] = "";         
        // "(None)" with value "0" must stay first: ClickNode maps an empty stored value to "0",
        // and btnAddClient_Click resets by selecting index 0.
        DropDownItem ddItem = new DropDownItem("(None)", "0");
        listPriority.Items.Add(ddItem);
        DataSet dsPts = LibPriorityDA.GetPriorityInfo("");
        if (dsPts != null && dsPts.Tables.Count > 0 && dsPts.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow dRow in dsPts.Tables[0].Rows)
            {
                // Text and value are both the priority id, so SelectedValue is the stored id
                // itself.
                ddItem =new DropDownItem(dRow["sys_priority_id"].ToString(), dRow["sys_priority_id"].ToString());
                listPriority.Items.Add(ddItem);
            }
        }
        ddItem = new DropDownItem("(None)", "0");
        listAutoPop.Items.Add(ddItem);
        // Values 1 to 3 are the stored assign type; only "3" shows the user picker, in both
        // ClickNode and listAutoPop_ValueChanged.
        ddItem = new DropDownItem("Use " + Application["appsiteterm"]+" "+Application["appuserterm"], "1");
        listAutoPop.Items.Add(ddItem);
        ddItem = new DropDownItem("Use " + Application["appeclientterm"] + " " + Application["appuserterm"], "2");
        listAutoPop.Items.Add(ddItem);
        ddItem = new DropDownItem("Use Specified " + Application["appuserterm"], "3");
        listAutoPop.Items.Add(ddItem);

        ddItem = new DropDownItem("(None)", "0");
        ddRqCls.Items.Add(ddItem);
        DataSet dsReqClass = LibPriorityDA.GetRequestClass();
        if (dsReqClass != null && dsReqClass.Tables.Count > 0 && dsReqClass.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow dRow in dsReqClass.Tables[0].Rows)
            {
                // As with priorities, the class id is used as both text and value.
                ddItem = new DropDownItem(dRow["sys_requestclass_id"].ToString(), dRow["sys_requestclass_id"].ToString());
                ddRqCls.Items.Add(ddItem);
            }
        }
        
        lbTTL.Text = "Manage " + Application["apprequesttypeterm"].ToString();
        imgTaskTemplate.ToolTip = "Manage " + Application["appactionterm"].ToString() + " Template";
        lbDefPriority.Text = "Default " + Application["apppriorityterm"];
        // The edit form stays hidden until a node is selected or the add button is pressed.
        pnContent.Visible = false;
        dialogMsg.WindowState = DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogDragDrop.WindowState = DialogWindowState.Hidden;

        LayUtil.SetFont(form1, Application);

    }
    #region Treeview

    private void LoadTypesTree()
    {
        treeReqTypes.Nodes.Clear();
        // The root node has an empty value. ClickNode hides the form for it, SaveReqType treats it
        // as having no parent path, and merge refuses it.
        RadTreeNode te = new RadTreeNode();
        te.Text = Application["apprequesttypeterm"].ToString();
        te.Value = "";
        treeReqTypes.Nodes.Add(te);
        
        DataSet dsNodes = LibReqClassBR.GetRequestTypeNodes("");
        // Top-level items are those whose parent is the empty string.
        LoadSubTree("", te);
        te.Expanded = true;
      }

        /// <summary>
        /// Adds every child of strParent under pNode, then recurses with each child's id, so the
        /// tree is as deep as the data. For parent "Hardware", the child id "Hardware/Printer" is
        /// shown as "Printer", while a top-level id is shown whole.
        /// </summary>
        private void LoadSubTree(string strParent, RadTreeNode pNode)
        {
                DataSet dsNode = LibReqClassBR.GetRequestTypeNodes(strParent);
                RadTreeNode te;
                string sid;
                foreach (DataRow dRow in dsNode.Tables[0].Rows)
                {
                    te = new RadTreeNode();
                    sid = dRow["sys_requesttype_id"].ToString();
                   
                    te.Value = sid;
                    // Substring starts at Length + 1 to skip the "/" separator: "Hardware" has
                    // length 8, so "Hardware/Printer" becomes "Printer".
                    if (strParent != "" && sid.Length > strParent.Length)
                    {
                        te.Text = sid.Substring(strParent.Length + 1);
                    }
                    else
                    {
                        te.Text = sid;
                    }
                    pNode.Nodes.Add(te);
                    // The node matching the remembered id is selected, its ancestors are expanded
                    // and its data is loaded. The node is already selected when ClickNode runs, so
                    // ClickNode reads this node.
                    if (ViewState["sys_requesttype_id"].ToString() == te.Value)
                    {
                        te.Selected = true;
                        te.ExpandParentNodes();
                        te.Expanded = true;
                        ClickNode();
                    }
                    // The recursion comes after the Add, so the grandchildren attach under a node
                    // that is already in the tree.
                    LoadSubTree(sid, te);
                }
        }
       
    #endregion
    protected void treeRequestTypes_SelectionChanged(object sender, Infragistics.Web.UI.NavigationControls.DataTreeSelectionEventArgs e)
    {
       
    }

  
    protected void treeReqTypes_NodeDrop(object sender, RadTreeNodeDragDropEventArgs e)
    {
        // do/while(false) only lets break skip the dialog setup.
        do
        {
            RadTreeNode src, des;
            src = e.SourceDragNode;
            des = e.DestDragNode;

            // Dropping a node into its own subtree would make it its own ancestor.
            if (src.IsAncestorOf(des))
            {
                ShowMsg("Cannot drop in descendant node.");
                break;
            }
            radioSub.Text = "Make '" + src.Text + "' sub-category of '" + des.Text + "'";
            radioMerge.Text = "Merge '" + src.Text + "' with '" + des.Text + "'";
            // The node values are kept in hidden text boxes so that imgDragDrop_Click, on a later
            // postback, can find both nodes again.
            textSrcNodeH.Text = src.Value;
            textDesNodeH.Text = des.Value;

            dialogDragDrop.WindowState = DialogWindowState.Normal;

        } while (false);
    }
    protected void treeReqTypes_NodeClick(object sender, RadTreeNodeEventArgs e)
    {
        ClickNode();

    }

    /// <summary>
    /// Copies the selected item's stored settings into the form and switches the form to Update
    /// mode.
    /// </summary>
    protected void ClickNode()
    {
        RadTreeNode te = treeReqTypes.SelectedNode;
        if (te.Value == "")
        {
            pnContent.Visible = false;
        
        }
        else
        {
            // In Add mode a click only changes the selected node, which becomes the parent of the
            // new item, and leaves the typed values alone.
            if (this.ViewState["OP"] != null && this.ViewState["OP"].ToString() == "Add") return;
            lbSaveMsg.Text = "";
            pnContent.Visible = true;

            string txt = te.Text;
            string sId = te.Value;
            DataSet ds = LibReqTypeDA.GetReqTypeInfo(sId);
            // With no row, the form is shown but keeps its earlier values, and OP is unchanged.
            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0) return;
            // The name box gets only the last path segment. SaveReqType compares it with the node
            // text to detect a rename.
            textTypeName.Text=txt;
            DataRow dRow = ds.Tables[0].Rows[0];

            // Only "1" counts as set. A DBNull value gives an empty string and leaves the box
            // unchecked.
            if (dRow["sys_requesttypeincident"]==null || dRow["sys_requesttypeincident"].ToString() != "1")
            {
                chkIncident.Checked = false;
            }else{
                chkIncident.Checked = true;
            }
            // An empty class maps to "0", the "(None)" entry.
            if (dRow["sys_requestclass_id"].ToString() == "")
            {
                ddRqCls.SelectedValue = "0";
            }
            else
            {
                ddRqCls.SelectedValue = dRow["sys_requestclass_id"].ToString();
            }
            if (dRow["sys_priority_id"].ToString() == "")
            {
                listPriority.SelectedValue = "0";
            }
            else
            {
                listPriority.SelectedValue = dRow["sys_priority_id"].ToString();
            }
            if (dRow["sys_requesttype_assigntype"].ToString() == "")
            {
                listAutoPop.SelectedValue = "0";
            }
            else
            {
                listAutoPop.SelectedValue = dRow["sys_requesttype_assigntype"].ToString();
            }
            if (listAutoPop.SelectedValue == "3")
            {
                imgSelUser.Visible = true;
            }
            else
            {
                imgSelUser.Visible = false;
            }
            // Saves read the hidden sys_userH copy, not the visible box, so both are filled here.
            textAssignedAnalyst.Text =dRow["sys_requesttype_assignto"].ToString();
            sys_userH.Text = textAssignedAnalyst.Text;

            if (dRow["sys_donotemail"]==null || dRow["sys_donotemail"].ToString() != "1")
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
      
        if (!SaveReqType()) return;
        Response.Redirect("LibReqTypeTaskTemplate.aspx?sys_requesttype_id=" + Server.UrlEncode(tbCurrentTypeIdH.Text));
    }
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        SaveReqType();
    }

    /// <summary>
    /// Returns true on success. On failure it shows a message dialog and returns false. OP null or
    /// "Update" edits the selected node; any other value, including "Add" and the "" set by cancel,
    /// inserts a child of it.
    /// </summary>
    protected bool SaveReqType()
    {
        if (!LayUtil.IsValidName(textTypeName.Text))
        {
            ShowMsg("Name can only consist of characters and numbers but must not include ' / '");
            return false;
        }
        // "/" separates path levels in ids, so it can never appear inside one name.
        if (textTypeName.Text.Contains("/"))
        {
            ShowMsg("Name can only consist of characters and numbers but must not include ' / '");
            return false;
        }

        // In Update mode this is the item being edited; in insert mode it is the parent.
        RadTreeNode te = treeReqTypes.SelectedNode;
        if (te == null)
        {
            ShowMsg("Please select parent " + Application["apprequesttypeterm"]);
            return false;
        }

        if (this.ViewState["OP"] == null || this.ViewState["OP"].ToString() == "Update")
        {
            string sid = textTypeName.Text;
            string parId = "";
            // Builds the full id from the parent path. For example, parent "Hardware" with name
            // "Printers" gives "Hardware/Printers", and a node under the root gives just the name.
            // If the name is unchanged, sid equals te.Value.
            if (te.ParentNode != null && te.ParentNode.Value != "")
            {
                sid = te.ParentNode.Value + "/" + sid;
                parId = te.ParentNode.Value;
            }

            #region rename and save change
            // imgTaskTemplate_Click reads this id after a successful save.
            tbCurrentTypeIdH.Text = sid;

            // A rename happens only when the typed name differs from the node's text. The new id
            // is checked for clashes, and the old id te.Value is passed so the item can be moved.
            if (textTypeName.Text != te.Text)
            {
                if (LibReqTypeDA.CheckExist(sid))
                {
                    ShowMsg("You already have this " + Application["apprequesttypeterm"] + " established on the node.");
                    return false;
                }
                if (LibReqTypeDA.UpdReqTypeName(sid, te.Value, parId, listAutoPop.SelectedValue, sys_userH.Text))
                {
                    ViewState["sys_requesttype_id"] = sid;
                    te.Value = sid;
                    te.Text = textTypeName.Text;
                    // The children are reloaded under the new id, because their path ids now begin
                    // with the new name.
                    te.Nodes.Clear();
                    LoadSubTree(te.Value, te);
                    lbSaveMsg.Text = "Saved.";
                }
                else
                {
                    ShowMsg("Failed to save.");
                    return false;

                }
            }
            #endregion

            string incident = "0";
            if (chkIncident.Checked)
            {
                incident = "1";
            }
            string chEmail = "0";
            if (chkNotEmail.Checked)
            {
                chEmail = "1";
            }
            // Settings are written under sid, which is the new id after a rename or the unchanged
            // id otherwise.
            if (LibReqTypeDA.UpdReqType(sid, incident, listPriority.SelectedValue,listAutoPop.SelectedValue, sys_userH.Text,chEmail, ddRqCls.SelectedValue))
            {
                ViewState["sys_requesttype_id"] = sid;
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
            if (textTypeName.Text == "")
            {
                ShowMsg("Type Name cannot be empty.");
                return false;
            }
            string sid;
            string pid;
            // Appends the name to the selected node's path. Selecting "Hardware" and typing
            // "Scanner" gives "Hardware/Scanner"; selecting the root gives "Scanner".
            sid = te.Value + "/" + textTypeName.Text;
            if (te.Value == "")
            {
                sid = textTypeName.Text;
            }
            pid = te.Value;
            tbCurrentTypeIdH.Text = sid;
            if (LibReqTypeDA.CheckExist(sid))
            {
                ShowMsg("You already have this " + Application["apprequesttypeterm"] + " established on the node.");
                return false;
            }
            string incident = "0";
            if (chkIncident.Checked)
            {
                incident = "1";
            }
            string chEmail = "0";
            if(chkNotEmail.Checked)
            {
                chEmail = "1";
            }
            // te.Level is the parent's depth in the tree, where the root is 0.
            if (LibReqTypeDA.InsReqType(sid, pid, incident, listPriority.SelectedValue, te.Level, listAutoPop.SelectedValue, sys_userH.Text,chEmail, ddRqCls.SelectedValue))
            {
                // Set before the reload so LoadSubTree selects the new node. OP is still "Add" at
                // that moment, so ClickNode returns early.
                ViewState["sys_requesttype_id"] = sid;
                te.Nodes.Clear();
                LoadSubTree(te.Value, te);

                textAssignedAnalyst.Text = sys_userH.Text;
                // The reload selects the new item, so the form leaves Add mode and the next save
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

    /// <summary>
    /// Resets every field to empty or to its "(None)" entry. The node selected now becomes the
    /// parent when the item is saved.
    /// </summary>
    protected void btnAddClient_Click(object sender, ImageClickEventArgs e)
    {
        pnContent.Visible=true;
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
    /// Shows the message in a centered modal-style dialog. Callers return right after it, so
    /// nothing is saved.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = DialogWindowPosition.Centered;
    }
    protected void imgCancel_Click(object sender, ImageClickEventArgs e)
    {
        pnContent.Visible = false;
        // "" is not "Update", so a save before the next node click takes the insert branch. A
        // later ClickNode sets "Update" again.
        ViewState["OP"] = "";
    }
    /// <summary>
    /// Deletes only leaf items that nothing else references. The checks run in order (children,
    /// requests, request templates, problems, solutions), and the first hit stops the delete with a
    /// message.
    /// </summary>
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;

      
        RadTreeNode te = treeReqTypes.SelectedNode;
        if (te == null)
        {
            ShowMsg("Please select " + Application["apprequesttypeterm"]);
            return;
        }
        string sid = te.Value;

        // Children are found with the same parent-id query that LoadSubTree uses.
        DataSet dsNode = LibReqClassBR.GetRequestTypeNodes(sid);
        if (dsNode != null && dsNode.Tables.Count > 0 && dsNode.Tables[0].Rows.Count > 0)
        {
            ShowMsg("You cannot delete this item until you have deleted all the items children.");
            return;
        }

        DataSet dsRe = RequestDA.GetReqByReqType(sid);
        if (dsRe != null && dsRe.Tables.Count > 0 && dsRe.Tables[0].Rows.Count > 0)
        {
            ShowMsg("You cannot delete this item as it is in use on a " + Application["apprequestterm"] + ".");
            return;
        }

        DataSet dsRt = RequestDA.GetReqTemplateByReqType(sid);
        if (dsRt != null && dsRt.Tables.Count > 0 && dsRt.Tables[0].Rows.Count > 0)
        {
            ShowMsg("You cannot delete this item as it is in use on a " + Application["apprequestterm"] + " Template.");
            return;
        }
        DataSet dsPr = ProblemDA.GetProblemByReqType(sid);
        if (dsPr != null && dsPr.Tables.Count > 0 && dsPr.Tables[0].Rows.Count > 0)
        {
            ShowMsg("You cannot delete this item as it is in use on a Problem.");
            return;
        }
        DataSet dsSo = SolutionDA.GetSoluByReqType(sid,"");
        if (dsSo != null && dsSo.Tables.Count > 0 && dsSo.Tables[0].Rows.Count > 0)
        {
            ShowMsg("You cannot delete this item as it is in use on a " + Application["appsolutionterm"] + ".");
            return;
        }

        // Rows in related tables are removed first and their results are ignored. Only the final
        // requesttype delete decides success.
        LibReqTypeDA.DelItemByReqType("requesttypeanalgroup", sid);
        LibReqTypeDA.DelItemByReqType("userrequesttype",sid);
        LibReqTypeDA.DelItemByReqType("emailkeywords", sid);
        LibReqTypeDA.DelItemByReqType("requesttypeactions", sid);
        LibReqTypeDA.DelItemByReqType("requesttypedeny", sid);
        if (LibReqTypeDA.DelItemByReqType("requesttype", sid))
        {
            // After removal the parent is selected. A top-level removal selects the next sibling,
            // or the previous one if there is no next.
            RadTreeNode tPar = te.ParentNode;
            if (tPar != null)
            {
                tPar.Nodes.Remove(te);
                tPar.Selected = true; 
            }
            else
            {
                RadTreeNode sClick = te.Next;
                if (sClick == null) sClick = te.Prev;
                treeReqTypes.Nodes.Remove(te);
                sClick.Selected = true; 
                
            }
            // The form is hidden because the selection changed without ClickNode running.
            pnContent.Visible = false;
            
        }
        else
        {
            ShowMsg("Failed to delete.");
        }
    }
    /// <summary>
    /// Carries out the move or merge chosen in the dialog opened by treeReqTypes_NodeDrop.
    /// </summary>
    protected void imgDragDrop_Click(object sender, ImageClickEventArgs e)
    {
        dialogDragDrop.WindowState = DialogWindowState.Hidden;
        // An empty source value means no drop is pending.
        if (textSrcNodeH.Text == "") return;
        RadTreeNode src, des;
        src = treeReqTypes.FindNodeByValue(textSrcNodeH.Text);
        des = treeReqTypes.FindNodeByValue(textDesNodeH.Text);
        // Either node may have vanished since the drop, and then nothing happens.
        if (src == null || des == null)
        {
            return;
        }
     
      
        if(radioSub.Checked)
        {
            // Making a node a child of its current parent changes nothing.
            if (src.ParentNode == des) return;
            // The new id is the source's last segment under the target. Dropping "Printer" on
            // top-level "Software" gives "Software/Printer", because the root is its parent;
            // dropping on the root itself (no parent) gives "Printer".
            string sid = src.Text;
            if (des.ParentNode != null)
            {
                sid = des.Value + "/" + src.Text;
             
            }
          
            // parId holds the source's current id, passed so the stored item can be found and
            // re-pathed.
            string parId = src.Value;
         if(LibReqTypeDA.DragDropSub(sid,parId, des.Value))
         {
             if (src.ParentNode != null)
             {
                 src.ParentNode.Nodes.Remove(src);
             }
             else
             {
                 treeReqTypes.Nodes.Remove(src);
             }
             // The target's children are reloaded from storage so the moved subtree shows its new
             // ids.
             des.Nodes.Clear();
             LoadSubTree(des.Value, des);
             des.Selected = true;
         }
         else
         {
             ShowMsg("Failed to move.");
         }
        }else if(radioMerge.Checked)
        {
            // Only the root node has an empty value.
            if (src.Value == "" || des.Value == "")
            {
                ShowMsg("Cannot merge to root node.");        
            }
            else
            {
                string sidD = des.Value;
                string sidS = src.Value;
                
                // The target id is passed both as the first and the third argument; the source id
                // is the second.
                if (LibReqTypeDA.DragDropMerge(sidD, sidS, des.Value))
                {
                    if (src.ParentNode != null)
                    {
                        src.ParentNode.Nodes.Remove(src);
                    }
                    else
                    {
                        treeReqTypes.Nodes.Remove(src);
                    }
                    // As with a move, the source node is dropped and the target branch rebuilt
                    // from storage.
                    des.Nodes.Clear();
                    LoadSubTree(des.Value, des);
                    des.Selected = true;
                }
                else
                {
                    ShowMsg("Failed to merge.");
                }
            }
        }
        
        

    }
    /// <summary>
    /// Toggles on ViewState["TreeExpand"]: null or "true" means the next click expands everything,
    /// and then the flag flips.
    /// </summary>
    protected void ExpandTree(Object sender, ImageClickEventArgs e)
    {
        if (this.ViewState["TreeExpand"] == null || this.ViewState["TreeExpand"].ToString() == "true")
        {
            imgExpand.ImageUrl = "Application_Images/Custom/Collapse_all.png";
            treeReqTypes.ExpandAllNodes();
            this.ViewState["TreeExpand"] = "false";
            imgExpand.ToolTip = "Collapse All";
        }
        else
        {
            // Collapsing may hide the selected node, so the form is closed too. The root stays
            // expanded so top-level items remain visible.
            pnContent.Visible = false;
            imgExpand.ImageUrl = "Application_Images/Custom/expand_all.png";
            treeReqTypes.CollapseAllNodes();
            if (treeReqTypes.Nodes.Count > 0)
            {
                treeReqTypes.Nodes[0].Expanded = true;
            }
            this.ViewState["TreeExpand"] = "true";
            imgExpand.ToolTip = "Expand All";
        }
    }
    /// <summary>
    /// Only "3" (specified user) uses the picker. Any other choice clears the chosen user in both
    /// boxes, so the next save writes an empty assignee.
    /// </summary>
    protected void listAutoPop_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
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
