/*
 * Lets an administrator, after a login check, list request classes in a grid and use dialogs to
 * edit a class, delete it, or set which request types it excludes. Every request rebinds the grid
 * in Page_Load, which keeps the ds field current for the delete handler. The hidden textCurrClassH
 * box remembers the chosen class across postbacks, and saving uses it to decide between insert,
 * rename and in-place update. Deleting a class that requests still use requires choosing a
 * replacement. The ImageButton alias makes that name in the handlers mean the
 * System.Web.UI.WebControls type.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Collections;
using Infragistics.Web.UI;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.LayoutControls;
using ImageButton = System.Web.UI.WebControls.ImageButton;

public partial class Admin_LibReqClass:System.Web.UI.Page
{
	/// <summary>
	/// Class list from the latest UpdateList. Since Page_Load rebinds first, handlers see the list
	/// as it stood before their own change.
	/// </summary>
	public DataSet ds;
	/// <summary>
	/// Excluded request-type paths keyed by column 0. It is filled in btnClassRequestTypes_Click
	/// and must be ready before LoadSubTree reads it.
	/// </summary>
	public Hashtable htTypeClass;
	/// <summary>
	/// Request count for the class from the last delete attempt; zero means it was deleted
	/// outright.
	/// </summary>
	public int nRequest = 0;

	protected void Page_Load(object sender, EventArgs e)
	{		
	    // The login check comes before any data is loaded.
	    LayUtil.CheckLoginAdmin(Session, Response);
	    // Runs on every request ahead of the click handlers, so ds is set when
	    // btnDeleteClass_Clicked reads it.
	    UpdateList();	    
	
		// Captions and dialog states are set on the first load only; postbacks keep what the
		// handlers last set.
		if (!IsPostBack)
		{
			InitCtrl();		
			HideDialog();			
		}		
	}
	
	void UpdateList()
	{
		// Clearing the old source before binding means the grid shows only the current list.
		dgRequestClass.ClearDataSource();   
        ds	= LibReqClassBR.GetReqClassList();         
        dgRequestClass.DataSource = ds;  
        dgRequestClass.DataBind();
    }
    
    
    protected override void OnInit(System.EventArgs e)
    {
        base.OnInit(e);

        // Attached in OnInit so the handler is in place before Page_Load binds the grid.
        dgRequestClass.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    
    }
    
    void dg_InitializeRow(object sender, RowEventArgs e)
    {
        // Runs once per initialized row, and each run applies the font settings to the whole form.
        LayUtil.SetFont(form1, Application);
    }
	
	/// <summary>
	/// Captions are built from application-level terms. For example, a request term of "Ticket"
	/// yields "Manage Ticket Class".
	/// </summary>
	void InitCtrl()
	{
		
		//always set back to string for multilingual
		lbTTL.Text = "Manage " + Application["apprequestterm"].ToString() + " Class";		
		lbAdd2NewEndUser.Text = "Add To New " + Application["appenduserterm"].ToString();		
		lbAdd2NewUser.Text = "Add To New " + Application["appuserterm"].ToString();		
		lbClose.Text = "Close " + Application["apprequestterm"].ToString() + " when " + Application["appactionterm"].ToString() + "s Complete";

		lbFrmGen.Text = "Dynamic Form Generator";

		((FieldCaption)dgRequestClass.Columns[(2)].Header).Text = Application["apprequesttypeterm"].ToString();

		((LayoutHeader)dialogInfo.Header).CaptionText = Application["apprequestterm"].ToString() + " Class Properties";				
		((LayoutHeader)dialogRequestTypes.Header).CaptionText = Application["apprequesttypeterm"].ToString();		
		((LayoutHeader)dialogReqSelClass.Header).CaptionText = "Select Alternative " + Application["apprequestterm"] + " Class";

		lbBeforeDel.Text = "The " + Application["apprequestterm"] + " Class is against " + Application["apprequestterm"] + "s or Templates";		
		lbBeforeDel2.Text = "You may delete the " + Application["apprequestterm"] + " Class if you opt to switch those requests using it to";		
		lblCForms.Text = "Create Forms";
		lblAnal.Text = "Analyst";
		lblEuser.Text = "End User";
		lblSpawn.Text = "Spawn";

		// The empty-rows template may lack this label, which is why the null check is needed.
		Control d = dgRequestClass.EmptyRowsTemplateContainer.FindControl("LabelNoRecord");
		if (d != null )
		{
			Label lc = (Label)d;
			lc.Text = "No " + Application["apprequestterm"] + " Class";
		}

		LayUtil.SetFont(form1, Application);
	}

	protected void btnDeleteClass_Clicked(object sender, ImageClickEventArgs e)
	{
		string strClass=textCurrClassH.Text;

		// The "(Default)" class is never deleted; its own notice dialog replaces the confirmation.
		if (strClass == "(Default)")
		{
			dialogConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
			dialogDefNot.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
			return;
		}

		// With no requests the class is removed at once; otherwise a replacement class must be
		// chosen.
		nRequest = LibReqClassBR.GetClassRequestCount(strClass);
		if (nRequest == 0)
		{
			LibReqClassBR.DeleteClass(strClass);		
			dialogConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

			// The grid was bound before the delete, so it is rebound to drop the removed class.
			UpdateList();
		}
		else
		{
			// Lists every class but the one being deleted, with the key from column 0 and the
			// display text from column 1. For example, with classes A, B and C, deleting B offers
			// A and C.
			listRequestClass.Items.Clear();			
			foreach ( DataRow dr in ds.Tables[0].Rows)
			{		

				string strTmp=dr[0].ToString();
				if ( strTmp != strClass)
				{
					DropDownItem item = new DropDownItem(dr[1].ToString());			
					item.Value = dr[0].ToString();
					listRequestClass.Items.Add(item);
				}
			}
			// With no other class the list stays empty, and the replace handler then returns
			// without deleting.
			if (listRequestClass.Items.Count > 0)
			{				
				listRequestClass.SelectedItemIndex = 0;
			}
			dialogConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
			dialogReqSelClass.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
		}
	}
	
	protected void btnReplaceDelete_Click(object sender, ImageClickEventArgs e)
	{		
		// Nothing happens until a replacement class is selected.
		if ( listRequestClass.SelectedValue == "")
		{
			return;
		}
		string strnewClass = listRequestClass.SelectedValue;
		string strClass=textCurrClassH.Text;
		// Passes the replacement class with the class to delete; UpdatePage then closes all
		// dialogs and rebinds the grid.
		LibReqClassBR.DeleteClass( strClass, strnewClass);

		UpdatePage();
	}
	
	protected void chk_OnChkFrmChange(Object sender, EventArgs e)
	{
		// Turning the form generator on shows the "only form" option ticked and clears Analyst and
		// Spawn. Turning it off hides and clears that option. The tests are exclusive because the
		// first block leaves chkFrmGen unchanged.
		if (chkFrmGen.Checked)
		{
			lblOnlyFrm.Text = "Only Show Dynamic Form";
			lblOnlyFrm.Visible = true;
			chkOnlyFrm.Visible = true;
			chkOnlyFrm.Checked = true;
			chkAnal.Checked = false;
			chkSpawn.Checked = false;
		}
		if (chkFrmGen.Checked == false)
		{	
			chkFrmGen.Checked = false;		
			lblOnlyFrm.Visible = false;
			chkOnlyFrm.Visible = false;		
			chkOnlyFrm.Checked = false;
		}
	}

	/// <summary>
	/// Fills the properties dialog for the class in the link's CommandArgument. The name is saved
	/// in textCurrClassH so that btnUpdate_Click can detect a rename.
	/// </summary>
	protected void btnEditPre_Clicked(object sender, EventArgs e)
	{
		LinkButton LinkDel = (LinkButton)sender;
    	string strClass = LinkDel.CommandArgument;	
    	textCurrClassH.Text = strClass;
    	
		DataSet DS = LibReqClassDA.GetReqClass(strClass);
				
		// If no row is found the dialog stays closed, although textCurrClassH is already set.
		if (DS == null ||DS.Tables.Count == 0 || DS.Tables[0].Rows.Count == 0)
		{
			return;
		}
    	
    	
    	textClass.Text = strClass;
		// The name box is read-only only for "(Default)", so that class cannot be renamed.
		textClass.ReadOnly = (strClass == "(Default)");
		textDesc.Text = DS.Tables[0].Rows[0]["sys_requestclass_desc"].ToString();
		txtRplEmail.Text = DS.Tables[0].Rows[0]["sys_replyemail"].ToString();
    	
    	
		// Flags count as set only when the column's text is "1"; any other value, including
		// DBNull, unchecks the box.
		if (DS.Tables[0].Rows[0]["sys_requestclass_newuser"].ToString() == "1")
		{
			chkNewUser.Checked = true;
		}
		else
		{
			chkNewUser.Checked = false;	
		}
		
		if (DS.Tables[0].Rows[0]["sys_requestclass_neweuser"].ToString() == "1")
		{
			chkNewEndUser.Checked = true;
		}
		else
		{
			chkNewEndUser.Checked = false;	
		}
		if (DS.Tables[0].Rows[0]["sys_requestclass_closeontaskscomplete"].ToString() == "1")
		{
			chkComplete.Checked = true;
		}
		else
		{
			chkComplete.Checked = false;	
		}

		// With the flag off, the "only form" box is cleared but its visibility is not changed.
		if (DS.Tables[0].Rows[0]["sys_formgenerator"].ToString() == "1")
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

		// There is no else branch. This flag can show and tick the "only form" box even when the
		// form generator flag is off.
		if (DS.Tables[0].Rows[0]["sys_allrequestclass"].ToString() == "1")
		{
			chkOnlyFrm.Checked = true;
			lblOnlyFrm.Text = "Only Show Dynamic Form";
			lblOnlyFrm.Visible = true;
			chkOnlyFrm.Visible = true;
		}

		if (DS.Tables[0].Rows[0]["sys_requestanalclass"].ToString() == "1")
		{
			chkAnal.Checked = true;
		}
		else
		{
			chkAnal.Checked = false;	
		}
		if (DS.Tables[0].Rows[0]["sys_requesteuserclass"].ToString() == "1")
		{
			chkEuser.Checked = true;
		}
		else
		{
			chkEuser.Checked = false;	
		}
		if (DS.Tables[0].Rows[0]["sys_requestspawnclass"].ToString() == "1")
		{
			chkSpawn.Checked = true;
		}
		else
		{
			chkSpawn.Checked = false;	
		}
		 dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
	}
	
	/// <summary>
	/// Saves the dialog. An empty textCurrClassH inserts a new class, a changed name renames it,
	/// and the same name updates it in place.
	/// </summary>
	protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
	{
		string strCurrClass = textCurrClassH.Text;
		string strClass = textClass.Text;
		string strDesc = textDesc.Text;
		string strReplyEmail = txtRplEmail.Text;
		int nAddNewUser = 0;
		int nAddNewEndUser = 0;
		int nCompleteClosed = 0;
		int nForm = 0;
		// These three default to 1 and are cleared when unchecked, while the rest default to 0 and
		// are set when checked. Every int ends up 1 for a ticked box and 0 otherwise.
		int nAnal = 1;
		int nEuser = 1;
		int nSpawn = 1;
		int nAllRequestClass=0;
					
		// Parentheses are removed before validation, so "(Default)" is tested as "Default". An
		// invalid name closes the dialog and shows the message box.
		if (LayUtil.IsValidName(strClass.Replace("(","").Replace(")","")) == false)
		{
			dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
			ShowMsg("Name can only consist of Characters and Numbers.");
			return;
		}
			
		if (chkNewUser.Checked)
		{
			nAddNewUser = 1;
		}

		if (chkNewEndUser.Checked)
		{
			nAddNewEndUser = 1;
		}

		if (chkComplete.Checked)
		{
			nCompleteClosed = 1;
		}

		if (chkFrmGen.Checked)
		{
			nForm = 1;
		}

		if (chkOnlyFrm.Checked)
		{
			nAllRequestClass = 1;
		}
		if (chkAnal.Checked == false)
		{
			nAnal = 0;
		}
		if (chkEuser.Checked == false)
		{
			nEuser = 0;
		}
		if (chkSpawn.Checked == false)
		{
			nSpawn = 0;
		}


		// Insert and rename both stop on an existing name. The error is written to lbErrorMsg, and
		// the dialog is not hidden on that path.
		if (strCurrClass == "")
		{
			if (LibReqClassBR.ReqClassExist(strClass))
			{			
				lbErrorMsg.Text = Application["apprequestterm"] + "Class '" + strClass + "' already exists!";
				return;
			}
			LibReqClassBR.InsertClass(strClass, strDesc, nAddNewUser, nAddNewEndUser,nCompleteClosed,nAnal, nEuser, nSpawn, nForm, nAllRequestClass,  strReplyEmail);
		}
		else if ( strCurrClass != strClass)
		{			
			if (LibReqClassBR.ReqClassExist(strClass))
			{			
				lbErrorMsg.Text = Application["apprequestterm"] + "Class '" + strClass + "' already exists!";
				return;
			}
			LibReqClassBR.UpdateClassChangeClass(strCurrClass, strClass, strDesc, nAddNewUser, nAddNewEndUser,nCompleteClosed, nAnal, nEuser, nSpawn, nForm, nAllRequestClass, strReplyEmail);
		}
		else
		{						
			// The name is unchanged, so only the properties are updated.
			LibReqClassBR.UpdateClassSameClass( strClass, strDesc, nAddNewUser, nAddNewEndUser,nCompleteClosed, nAnal, nEuser, nSpawn, nForm, nAllRequestClass,  strReplyEmail);

		}
		
		dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
		UpdateList();
	}
	/// <summary>
	/// Loads the exclusions for the class in the button's CommandArgument, then builds the tree. A
	/// path returned twice makes Hashtable.Add throw ArgumentException.
	/// </summary>
	protected void btnClassRequestTypes_Click(object sender, ImageClickEventArgs e)
	{
		ImageButton LinkDel = (ImageButton)sender;		
    	string strClass = LinkDel.CommandArgument;	
    	textCurrClassH.Text = strClass;
    	    	
    	DataSet DS = LibReqClassBR.GetRequestTypeExclude(strClass);
    	htTypeClass = new Hashtable();
		foreach(DataRow dr in DS.Tables[0].Rows)
		{
			htTypeClass.Add(dr[0].ToString(), dr[1].ToString());
		}	
		LoadClassTypesTree();

		dialogRequestTypes.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
	}

	/// <summary>
	/// A top-level node's text is its full path, which also serves as its parent key in
	/// LoadSubTree.
	/// </summary>
	void LoadClassTypesTree()
	{
		treeRequestTypes.Nodes.Clear();
		DataSet DS = LibReqClassBR.GetRequestTypeNodes("");

		foreach(DataRow dr in DS.Tables[0].Rows)
		{

			DataTreeNode pNode = new DataTreeNode();
			pNode.Text = dr[0].ToString();
			treeRequestTypes.Nodes.Add(pNode);
			LoadSubTree(pNode.Text, pNode, false);
		}
		
	}

	/// <summary>
	/// Adds pNode's children and returns its state: 0 for unchecked, 1 for partial, 2 for checked.
	/// An excluded path forces the whole subtree unchecked. Otherwise all children at 0 give 0, all
	/// at 2 give 2, and anything else gives 1. For example, children returning 0 and 2 make the
	/// node Partial.
	/// </summary>
	int LoadSubTree(string strParent, DataTreeNode pNode, bool bClear)
	{
		int nMixed=1;//0:all unchecked, 1:Mixed, 2:all checked
		bool bHaveChecked = false;
		bool bHaveUnchecked = false;
		bool bHaveMixedNode = false;
		
		if (htTypeClass.ContainsKey(strParent) == true)
		{
			bClear = true;
		}
		
		DataSet DS = LibReqClassBR.GetRequestTypeNodes(strParent);
		foreach(DataRow dr in DS.Tables[0].Rows)
		{
			DataTreeNode node = new DataTreeNode();		
			string strNodeFull=dr[0].ToString();
			// Removing the parent path plus one separator leaves the child's own name. For
			// example, parent "A" and row "A/B" give "B".
			node.Text = strNodeFull.Substring(strParent.Length +1);	
			pNode.Nodes.Add(node);
			
			// bClear is handed down, so every descendant of an excluded path is unchecked.
			int nState = LoadSubTree(strNodeFull, node, bClear);
			if ( nState == 0)
			{
				bHaveUnchecked = true;
			}
			else if (nState ==1)
			{
				bHaveMixedNode = true;
			}
			else
			{
				bHaveChecked = true;
			}
		}
		if (bClear == true)
		{
			nMixed = 0;
			pNode.CheckState = CheckBoxState.Unchecked;
		}
		else if ( bHaveUnchecked == true && bHaveMixedNode == false && bHaveChecked == false)
		{
			nMixed = 0;
			pNode.CheckState = CheckBoxState.Unchecked;
		}
		else if ( bHaveUnchecked == false && bHaveMixedNode == false && bHaveChecked == true)
		{
			nMixed = 2;
			pNode.CheckState = CheckBoxState.Checked;
		}
		else if ( bHaveChecked == false &&bHaveUnchecked == false && bHaveMixedNode == false)
		{
			// Leaf case: the node is unchecked if its displayed text is a key in htTypeClass, and
			// checked otherwise.
			if (htTypeClass.ContainsKey(pNode.Text) == true)
			{
				nMixed = 0;
				pNode.CheckState = CheckBoxState.Unchecked;
			}
			else
			{
				nMixed = 2;
				pNode.CheckState = CheckBoxState.Checked;
			}
		}
		else
		{
			nMixed = 1;
			pNode.CheckState = CheckBoxState.Partial;
		}
		
		return nMixed;
	}

	/// <summary>
	/// Clears all of the class's exclusions first, then stores one exclusion for each unchecked
	/// node found by CheckSubTree.
	/// </summary>
	protected void btnUpdateReqTypes_Click(object sender, ImageClickEventArgs e)
	{
		string strClass;

		strClass = textCurrClassH.Text;
				
		LibReqClassBR.ClearReqTypeExc(strClass);
		
		foreach(DataTreeNode node in treeRequestTypes.Nodes)
		{
			CheckSubTree(node, strClass, "");
		}

		dialogRequestTypes.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;		
	}
	
	/// <summary>
	/// Builds each path as prefix, "/", then text. An unchecked node is stored and its children are
	/// skipped. A partial node descends into its children, and a checked node stores nothing. For
	/// example, "A" partial with child "B" unchecked stores "A/B".
	/// </summary>
	void CheckSubTree(DataTreeNode pNode, string strClass, string strPrefix)
	{
		string strText= strPrefix;
		if (strText != "")
		{
			strText += "/"; 
		}
		if (pNode.CheckState == CheckBoxState.Unchecked)
		{
			LibReqClassBR.AddTypeExc(strText + pNode.Text, strClass);
			return;
		}
		else if (pNode.CheckState == CheckBoxState.Partial)
		{
			foreach(DataTreeNode node in pNode.Nodes)
			{
				CheckSubTree(node, strClass, strText + pNode.Text);
			}	
		}
		
	}
	/// <summary>
	/// Hides all six dialogs.
	/// </summary>
	void HideDialog()
	{
		dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
		dialogConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
		dialogRequestTypes.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;		
		dialogReqSelClass.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
		dialogDefNot.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
		dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;		
	}
	
	
	void UpdatePage()
	{
		HideDialog();
		UpdateList();
	}
		

	/// <summary>
	/// Only redirects the response; no class data is read or changed here.
	/// </summary>
	protected void DeleteClass_Click(object sender, ImageClickEventArgs e)
	{	
		Response.Redirect("news.sina.com.cn");
	}	
	
	/// <summary>
	/// Puts the message in dialogMsg and shows that dialog centered.
	/// </summary>
	void ShowMsg(string strMsg)
	{
		lbMsg.Text=strMsg;
		dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;		      
 	    dialogMsg.MaintainLocationOnScroll =false;      
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
	}
}
