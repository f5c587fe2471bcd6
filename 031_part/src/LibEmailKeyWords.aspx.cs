/*
 * Admin page that lists email keywords in a grid and edits them through dialogs. Every request
 * checks the admin login and rebuilds the grid from LibEmailKeyWordsDA, replacing stored class,
 * type and status values with display text. The first request also fills the captions and
 * dropdowns. The edit link fills the edit dialog and sets textOP to "Update"; the update button
 * validates the input, checks for duplicate names, writes the row, then hides the dialogs and
 * rebuilds the grid. textNameH carries the keyword's stored name between postbacks and identifies
 * the row for updates and deletes.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;

public partial class Admin_LibEmailKeyWords : System.Web.UI.Page
{
    /// <summary>
    /// Grid data from the last UpdateList call, with the id columns already overwritten by display
    /// text.
    /// </summary>
    public DataSet ds;
	/// <summary>
	/// Maps class id strings to descriptions; it is filled only in InitMyCtrl, so on postbacks it
	/// stays null.
	/// </summary>
	public Hashtable htReqClassDesc;

protected void Page_Load(object sender, EventArgs e)
{
    LayUtil.CheckLoginAdmin(Session, Response);

    // The grid is rebuilt on every request, postbacks included, and handlers that change data
    // rebuild it again through UpdatePage.
    UpdateList();

    // Captions and dropdown items are added only on the first request, so postbacks do not add the
    // items twice.
    if (!IsPostBack)
    {
        InitMyCtrl();
    }
}
#region Functions Handling Controls
private void InitMyCtrl()
{
    this.dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
	this.dialogInfo.Header.CaptionText = "Edit Email Keyword";

	this.dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
	this.dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
	this.dialogRequestTypes.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

	// Grid captions
	((FieldCaption)this.dg.Columns[2].Header).Text = Application["apprequesttypeterm"].ToString();
	((FieldCaption)this.dg.Columns[3].Header).Text = Application["apprequestterm"].ToString() + " Class";

	// Request Types Dialog
	this.lbReqType2.Text = Application["apprequesttypeterm"].ToString();

	// Request class label
	this.lbReqClass.Text = Application["apprequestterm"] + " Class";

	// hashtable for request Class descriptions
	htReqClassDesc = new Hashtable();
	// The class list is walked twice: once to fill htReqClassDesc and once to add dropdown items.
	DataSet dsReqClasses = LibReqClassBR.GetReqClassList();
	DataRow dr;
	if (dsReqClasses != null && dsReqClasses.Tables.Count > 0 && dsReqClasses.Tables[0].Rows.Count > 0)
	{
		foreach (object drWalk in dsReqClasses.Tables[0].Rows)
		{
			dr = (DataRow)drWalk;

			htReqClassDesc[dr["sys_requestclass_id"].ToString()] = dr["sys_requestclass_desc"].ToString();
		}
	}

	// Dropdowns

	// Request Class Type
	DropDownItem item;
	// The default class is shown by its description when known and by its raw id otherwise; with
	// appdefaultreqclass "3" and a row 3→"Hardware", the item reads "System Default: Hardware"
	// with value "def".
	if (htReqClassDesc[Application["appdefaultreqclass"].ToString()] != null)
	{
		item = new DropDownItem("System Default: " + htReqClassDesc[Application["appdefaultreqclass"].ToString()].ToString(), "def");
	}
	else
	{
		item = new DropDownItem("System Default: " + Application["appdefaultreqclass"].ToString(), "def");
	}

	ddReqClass.Items.Add(item);
	// The item order is system default ("def"), then "No Change" (empty value), then one item per
	// class.
	item = new DropDownItem("No Change", "");
	ddReqClass.Items.Add(item);
	if (dsReqClasses != null && dsReqClasses.Tables.Count > 0 && dsReqClasses.Tables[0].Rows.Count > 0)
	{
		foreach (object drWalk in dsReqClasses.Tables[0].Rows)
		{
			dr = (DataRow)drWalk;

			item = new DropDownItem(dr["sys_requestclass_desc"].ToString(), dr["sys_requestclass_id"].ToString());
			ddReqClass.Items.Add(item);
		}
	}

	// Request Status
	this.lbReqStatus.Text = Application["apprequestterm"] + " Status";

	DataSet reqStatus = LibReqStatusDA.GetReqStatusList("");
	// "-1" is the value btnEditPre_Clicked selects when the stored status is empty.
	item = new DropDownItem("No Change", "-1");
	ddReqStatus.Items.Add(item);
	if (reqStatus != null && reqStatus.Tables.Count > 0)
	{
		foreach (DataRow reqDr in reqStatus.Tables[0].Rows)
		{
			item = new DropDownItem(reqDr["sys_status"].ToString(), reqDr["sys_status_ID"].ToString());
			ddReqStatus.Items.Add(item);
		}
	}

	this.treeRequestTypes.SelectionChanged += new DataTreeSelectionEventHandler(treeRequestTypes_SelectionChanged);

	LayUtil.SetFont(this.form1, this.Application);
}
protected override void OnInit(EventArgs e)
{
	base.OnInit(e);

	// The handler is attached in OnInit so that it is in place on every request before the grid
	// binds.
	dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
}
private void dg_InitializeRow(object sender, RowEventArgs e)
{
	LayUtil.SetFont(this.form1, this.Application);
}
private void UpdateList()
{
    dg.ClearDataSource();

    // An empty argument is used here for the grid list; btnEditPre_Clicked passes a keyword name
    // to read a single row.
    ds = LibEmailKeyWordsDA.GetItemInfo("");
	if (ds == null || ds.Tables.Count <= 0)
	    return;

	if (ds != null || ds.Tables.Count > 0)
	{
		foreach (DataRow dr in ds.Tables[0].Rows)
		{
			
			// Default Class
			if (dr["sys_requestclass_id"].ToString() == "")
			{
				dr["sys_requestclass_id"] = "No Change";
			}

			DataSet rClass = LibReqClassDA.GetReqClass(dr["sys_requestclass_id"].ToString());
			if (rClass != null && rClass.Tables.Count > 0)
			{
				foreach (DataRow drReq in rClass.Tables[0].Rows)
				{
					dr["sys_requestclass_id"] = drReq["sys_requestclass_desc"];
				}
			}

			// Request Type
			if (dr["sys_requesttype_id"].ToString() == "")
			{
				dr["sys_requesttype_id"] = "No Change";
			}

			// Default Status
			if ((dr["sys_request_status"].ToString() != "") && (dr["sys_request_status"].ToString() != "-1"))
			{
				DataSet sysStat = LibEmailKeyWordsDA.GetStatusItem(dr["sys_request_status"].ToString());
				foreach (DataRow drStat in sysStat.Tables[0].Rows)
				{
					dr["sys_request_status"] = drStat["sys_status"];
				}
			}
			else
			{
				dr["sys_request_status"] = "No Change";
			}
		}
	}

	dg.DataSource = ds;
	dg.DataBind();
}
protected void btnEditPre_Clicked(object sender, EventArgs e)
{
	lbMSG.Text = "";

	lbName.Text = "";


	lbReqType.Text = "";
	// Get ID
	LinkButton lbtnSender = (LinkButton)sender;
	// CommandArgument holds the keyword name. Keeping it in textNameH lets update and delete find
	// the row even after the name is edited.
	string ID = lbtnSender.CommandArgument;
	this.textNameH.Text = ID;
	DataSet ds = LibEmailKeyWordsDA.GetItemInfo(ID);
	if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return;

	DataRow dr = ds.Tables[0].Rows[0];
	textName.Text = dr["sys_keyword"].ToString();
	if (dr["sys_casesensitive"].ToString() == "1")
	{
		chkCaseSensitive.Checked = true;
	}
	else
	{
		chkCaseSensitive.Checked = false;
	}

	// Holds the slash-separated type path that treeRequestTypes_NodeClick builds.
	textReqType.Text = dr["sys_requesttype_id"].ToString();
	// If no class is specified default to system default
	if (dr["sys_requestclass_id"].ToString() == "")
	{
		// An empty stored class selects "def", the system-default item.
		this.ddReqClass.SelectedValue = "def";
	}
	else
	{
		this.ddReqClass.SelectedValue = dr["sys_requestclass_id"].ToString();
	}

	if (dr["sys_request_status"].ToString() == "")
	{
		this.ddReqStatus.SelectedValue = "-1";
	}
	else
	{
		this.ddReqStatus.SelectedValue = dr["sys_request_status"].ToString();
	}

	// btnUpdate_Click inserts when textOP reads "Add" and updates when it reads "Update".
	this.textOP.Text = "Update";
	this.dialogInfo.Header.CaptionText = "Edit Email Keyword";
	this.dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
}
protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
{
	// check variables first
	if (textName.Text == "")
	{
		lbName.Text = "Cannot be empty";
	}
	else
	{
		lbName.Text = "";
	}
	// Both checks read textName; the first sets the message and the second stops the save.
	if (textName.Text == "")
		return;

	// check OP variable
	string op = textOP.Text;

	// Hidden Var
	string hiddenName = textNameH.Text;

	// Translate variables
	string name = textName.Text;
	string requestType = textReqType.Text;


	// Case sensitivity is stored as "1" or "0", and btnEditPre_Clicked and GetCaseSensitive read
	// it back by comparing with "1".
	string caseCheck = "0";
	if (chkCaseSensitive.Checked)
	{
		caseCheck = "1";

	}

	// Insert if new
	if (op == "Add")
	{
		if (LibEmailKeyWordsDA.CheckExist(textName.Text))
		{
			lbMSG.Text = "'" + textName.Text + "' already exists.";
			return;
		}

		LibEmailKeyWordsDA.InsertItem(textName.Text, textReqType.Text, ddReqClass.SelectedValue, caseCheck, ddReqStatus.SelectedValue);
	}
	// Update
	else if (op == "Update")
	{
		// Check if name was changed
		if (hiddenName != textName.Text)
		{
			if (LibEmailKeyWordsDA.CheckExist(textName.Text))
			{
				lbMSG.Text = "'" + textName.Text + "' already exists.";
				return;
			}
		}

		// hiddenName identifies the stored row and textName.Text becomes its new name.
		LibEmailKeyWordsDA.UpdateItem(hiddenName, textName.Text, textReqType.Text, this.ddReqClass.SelectedValue, caseCheck, this.ddReqStatus.SelectedValue);
	}

	// return to grid
	textNameH.Text = name;

	UpdatePage();
}
private void UpdatePage()
{
	this.dialogInfo.WindowState = DialogWindowState.Hidden;
	this.dialogDelConfirm.WindowState = DialogWindowState.Hidden;
	this.dialogRequestTypes.WindowState = DialogWindowState.Hidden;

	UpdateList();
}
protected void btnDel_Click(object sender, ImageClickEventArgs e)
{
    string name = this.textNameH.Text;
 
    // Deletes the row whose name was stored in textNameH by the edit link.
    LibEmailKeyWordsDA.DeleteItem(name);

    this.dialogDelConfirm.WindowState = DialogWindowState.Hidden;

    UpdatePage();
}
#region Edit Types Dialog
protected void btnSelRequestTypePre_Click(object sender, ImageClickEventArgs e)
{
	// show tree of request types, expanded by just 1 level
	LoadClassTypesTree();
	// Only the children of the first root are expanded; other roots stay collapsed.
	if (treeRequestTypes.Nodes.Count > 0)
	{
		// the following line expands all children of first node in the tree
		treeRequestTypes.Nodes[0].ExpandChildren();
	}

	// show the request types panel
	this.dialogRequestTypes.WindowState = DialogWindowState.Normal;
}
protected void btnSelRequestType_Click(object sender, ImageClickEventArgs e)
{
	// make sure we have something selected
	if (treeRequestTypes.SelectedNodes.Count == 0)
	{
		return;
	}
}
public void btnClearRequestTypePre_Click(object sender, ImageClickEventArgs e)
{
	textReqType.Text = String.Empty;
}
private void LoadClassTypesTree()
{
	// The tree is built once, and later calls reuse the nodes already present.
	if (this.treeRequestTypes.Nodes.Count > 0)
		return;

	// The empty parent returns the top-level rows, and column 0 holds each node's full name.
	DataSet ds = LibReqClassBR.GetRequestTypeNodes("");
	DataTreeNode tn;
	foreach (DataRow dr in ds.Tables[0].Rows)
	{
		tn = new DataTreeNode();
		tn.Text = dr[0].ToString();

		treeRequestTypes.Nodes.Add(tn);
		LoadSubTree(tn.Text, tn, false);
	}
}
private void LoadSubTree(string strParent, DataTreeNode pNode, bool bClear)
{
	DataSet ds = LibReqClassBR.GetRequestTypeNodes(strParent);
	DataTreeNode tn;
	string strFullName;
	foreach (DataRow dr in ds.Tables[0].Rows)
	{
		tn = new DataTreeNode();
		strFullName = dr[0].ToString();
		// Child rows carry the full path, so the parent name plus one character is cut off for the
		// label; for example, parent "Hardware" and full name "Hardware/Printer" give "Printer".
		// The recursion continues with the full name.
		tn.Text = strFullName.Substring(strParent.Length + 1);

		pNode.Nodes.Add(tn);
		LoadSubTree(strFullName, tn, bClear);
	}
}
protected void treeRequestTypes_SelectionChanged(object sender, DataTreeSelectionEventArgs e)
{
	// do nothing at this point
}
protected void treeRequestTypes_NodeClick(object sender, DataTreeNodeClickEventArgs e)
{
	// build path
	DataTreeNode node = e.Node;

	string strValue = node.Text;
	// Prefixes each ancestor's text with "/", so node "Printer" under "Hardware" yields
	// "Hardware/Printer".
	for (DataTreeNode pNode = node.ParentNode; pNode != null; pNode = pNode.ParentNode)
	{
		strValue = pNode.Text + "/" + strValue;
	}

	textReqType.Text = strValue;
	this.dialogRequestTypes.WindowState = DialogWindowState.Hidden;
}
#endregion
#endregion Functions Handling Controls
#region Data		
public string GetReqClassNameFrm(object objReqClassId)
{
	string reqClassDesc = objReqClassId.ToString().Trim();
	// An empty value or "def" both mean the system default, which is shown by description or else
	// by raw id; any other value is returned trimmed and unchanged.
	if (reqClassDesc == "" || reqClassDesc == "def")
	{
		DataSet ds = LibReqClassDA.GetReqClass(Application["appdefaultreqclass"].ToString());
		if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
		{
			reqClassDesc = "System Default: " + ds.Tables[0].Rows[0]["sys_requestclass_desc"];
		}
		else
		{
			reqClassDesc = "System Default: " + Application["appdefaultreqclass"];
		}
	}
	
	return reqClassDesc;
}

public string GetCaseSensitive(object obj)
{
	// Only "1" gives "Yes"; every other value gives "No".
	if (obj.ToString() == "1")
	{
		return "Yes";
	}
	return "No";
}
#endregion
}
