/*
 * Lets a logged-in end user browse and read solution records through a tree of request types, with
 * a keyword search. Page_Load checks the login and the self-service setting, builds the tree on
 * the first load (LoadTree, LoadSubTree), and on every request rebuilds the detail controls from
 * the "endusersolution" form XML by running LoadCtrlInfo and then LoadCtrl. Clicking a solution
 * leaf stores its id in ViewState, loads that record into dsOldValue through LoadVal, raises its
 * access count and redraws the controls, which take their values from GetValue. State between
 * postbacks lives in the ViewState keys "sys_solution_id", "ShowDetail", "LoadSol" and "field".
 * LoadCtrlInfo must run before LoadCtrl because the tab building reads the htTabNode and bShowTab
 * it fills.
 */
using System;
using System.Xml;
using System.Data;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI;
using System.Collections;
using System.Text;
using Infragistics.WebUI.UltraWebChart;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
// ImageButton and ListItem of the page are the web forms controls (the list controls have types of the same names).
using ImageButton = System.Web.UI.WebControls.ImageButton;

public partial class EUserSolu : Page, IRequiresSessionState
{
	public string strBackImg = "";
	public XmlDocument xmlForm;
	/// <summary>
	/// Holds the solution row loaded by LoadVal, plus one extra column per joined display field.
	/// GetValue reads row 0 of its first table and falls back to defaults when it is null or has no
	/// rows.
	/// </summary>
	public DataSet dsOldValue;
	public DataSet dsTemplateValue;
	public Hashtable htCols;
	public Hashtable htColSize;
	public Hashtable htStatus;
	public DataSet dsUser;
	private List<SusPeriod> listSus;
	private XmlDocument xmlHours;
	private Hashtable htOpenHr;
	private Hashtable htCloseHr;
	public string strClientIDs;
	public string strNewPK = "";
	public int nReqTypeCtrlCnt;
	public Hashtable htChildName;
	public string[] strReqTypeArray;
	public bool bAllowChange = true;
	public string strReqClass = "(Defalut)";
	public string strReqLinkType = "";
	/// <summary>
	/// Set true by LoadCtrlInfo when any form node has ontab="true". Nothing here sets it back to
	/// false, but each request gets a new page instance, so it starts false on every request.
	/// </summary>
	public bool bShowTab;
	/// <summary>
	/// Maps an ontaborder string ("0", "1", …) to the form node that fills that tab slot.
	/// LoadCtrlInfo fills it and AddTabs walks it in numeric order.
	/// </summary>
	public Hashtable htTabNode;
	/// <summary>
	/// Filled by AddTabs. The key is a tab's index in the WebTab and the value is the order slot it
	/// came from.
	/// </summary>
	public Hashtable htTabOrders;
	public Hashtable htTabNodeWithInvIndex;
	/// <summary>
	/// The htTabs, htTabText and htTabName tables use only the key "attach", written by AddTabs and
	/// read by UpdateAttachList.
	/// </summary>
	public Hashtable htTabs;
	public Hashtable htTabText;
	public Hashtable htTabName;
	/// <summary>
	/// Assigned by AddTabs when the problem or solution description is shown in an HTML editor tab.
	/// </summary>
	public Telerik.Web.UI.RadEditor edtProblem;
	public Telerik.Web.UI.RadEditor edtSolution;
	private void Page_Init()
	{
	}

	/// <summary>
	/// LoadCtrl runs on every request, because dynamically added controls must be recreated before
	/// their posted state and events can be handled.
	/// </summary>
	protected void Page_Load(object sender, EventArgs e)
	{
		LayUtil.CheckLoginEUser(Session, Response);
		// The setting is compared with the exact string "false". Any other value lets the page
		// run.
		if (SysDA.GetSettingValue("appallowenduserselfservice", Application) == "false")
		{
			// Ends the response with nothing rendered. The return keeps the rest of the method
			// from running if End does come back.
			Response.End();
			return;
		}
		
		MyInit();
		if (IsPostBack == false)
		{
			// The query-string values are copied once, on the first load, so later postbacks still
			// see them through ViewState.
			ViewState["reqtype"] = LayUtil.GetQueryString(Request, "reqtype");
			ViewState["new"] = LayUtil.GetQueryString(Request, "new");
			// LoadCtrl clears this flag once it reaches the node bound to sys_requesttype_id.
			ViewState["LoadSol"] = "true";
			LoadTree();
			// "false" hides every detail control. LoadCtrl calls
			// ViewState["ShowDetail"].ToString(), so the key must be set before LoadCtrl first
			// runs.
			ViewState["ShowDetail"] = "false";
			LayUtil.SetFont(form1, Application);
			// Takes strTabHeight from the height of the last tab node, or "200" when that height
			// is not numeric. LoadCtrl overwrites it with the real tab height when tabs are shown.
			foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
            {
				if (node.Name == "tab")
				{
					string h = node.GetAttribute("height");
					if (LayUtil.IsNumeric(h))
					{
						strTabHeight = h;
					}
					else
					{
						strTabHeight = "200";
					}
				}
			}
		}
		LoadCtrlInfo();
		LoadCtrl();
        // On a postback, dsOldValue starts null, so the first LoadCtrl above shows only the
        // GetValue defaults. When a solution is still selected, its record is reloaded and the
        // controls are rebuilt so they show its values.
        if (IsPostBack == true)
        {
            if (tree.SelectedNodes.Count > 0)
            {
                DataTreeNode node = tree.SelectedNodes[0];
                if (node.Value == "Renralio_HB_Solution")
                {
                    phCtrls.Visible = true;
                    // A solution leaf's Text is its sys_solution_id, because LoadSubTree sets it
                    // that way and SetNodeName leaves such nodes unchanged.
                    ViewState["sys_solution_id"] = node.Text;
                    LoadVal();
                    ViewState["LoadSol"] = "true";
                    LoadCtrlInfo();
                    LoadCtrl();
                }
            }
        }
	}

	/// <summary>
	/// Runs on every request. It loads the form XML that every later step reads and refreshes
	/// ViewState["field"], which AddTabs compares with node names to pick the initial tab.
	/// </summary>
	private void MyInit()
	{
		ViewState["field"] = LayUtil.GetQueryString(Request, "field");
		xmlForm = FormXMLUtil.LoadFormXML("endusersolution");
		LoadTreePos();
	}

	public string strTreeTop = "";
	public string strTreeLeft = "";
	/// <summary>
	/// Uses the last "tree" element among the root's children. If there is none, node stays null
	/// and the GetAttribute calls throw.
	/// </summary>
	private void LoadTreePos()
	{
		XmlElement node = null;
		foreach (XmlElement xmlNode in xmlForm.DocumentElement.ChildNodes)
        {
			if (xmlNode.Name == "tree")
			{
				node = xmlNode;
			}
		}
		// A top attribute of "40" becomes "40px" for the markup.
		strTreeTop = node.GetAttribute("top") + "px";
		strTreeLeft = node.GetAttribute("left") + "px";
	}

	/// <summary>
	/// Rebuilds the whole tree from the data each time it is called, filtered by the current
	/// keyword. It runs on the first load and from imgSearch_Click.
	/// </summary>
	private void LoadTree()
	{
		XmlElement treeInfoNode = null;
		foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
			if (node.Name == "tree")
			{
				treeInfoNode = node;
			}
		}
		tree.Nodes.Clear();
		tree.Width = new Unit(LayUtil.GetAttribute(treeInfoNode, "width"));
		tree.Height = new Unit(LayUtil.GetAttribute(treeInfoNode, "height"));
		tree.Font.Name = treeInfoNode.GetAttribute("font-family");
		tree.Font.Size = new FontUnit(treeInfoNode.GetAttribute("font-size") + "px");
		strTreeTop = treeInfoNode.GetAttribute("top") + "px";
		strTreeLeft = treeInfoNode.GetAttribute("left") + "px";
		if (treeInfoNode.GetAttribute("tabindex") == "1")
		{
			tree.Focus();
		}
		tree.EnableConnectorLines = true;
		tree.EnableExpandImages = true;
		tree.SelectionType = NodeSelectionTypes.Single;
		// Each click posts back and raises tree_NodeClick, which the markup wires on every request
		// (LoadTree runs on the first load and on a search only).
		tree.AutoPostBackFlags.NodeClick = AutoPostBackFlag.On;
		tree.NodeClick += tree_NodeClick;

		DataTreeNode rootNode = new DataTreeNode();
		// With appsolutionterm set to "Solution", the root reads "Solutions".
		rootNode.Text = Application["appsolutionterm"] + "s";
		rootNode.ImageUrl = "~/Application_Images/16x16/Help.gif";
		rootNode.Value = "";
		// ImageToolTip is used as a counter of the solutions under a node, not as tooltip text.
		// LoadSubTree raises it for every solution up the ancestor chain, and SetNodeName then
		// shows it.
		rootNode.ImageToolTip = "0";
		tree.Nodes.Add(rootNode);
		LoadSubTree("", rootNode, textKeyWord.Text);
		// Runs after every count is final, so the "(n)" suffixes match the totals.
		SetNodeName(tree.Nodes[0]);
		rootNode.Expanded = true;
		// Without a keyword only the first level stays open. With a keyword the branches that
		// LoadSubTree expanded toward matches stay open.
		if (textKeyWord.Text == "")
		{
			foreach (DataTreeNode node in rootNode.Nodes)
			{
				node.CollapseChildren();
			}
		}
		
        LayUtil.SetFont(tree, Application);
	}

	/// <summary>
	/// Recursively appends the solution count to the text of each folder node. A "Hardware" node
	/// with counter 3 becomes "Hardware (3)". Solution leaves, marked by their Value, and nodes
	/// with an empty counter are skipped.
	/// </summary>
	private void SetNodeName(DataTreeNode node)
	{
		if (node.Value != "Renralio_HB_Solution" && node.ImageToolTip != "")
		{
			node.Text = node.Text + " (" + node.ImageToolTip + ")";
		}
		foreach (DataTreeNode node1 in node.Nodes)
		{
			SetNodeName(node1);
		}
	}

	/// <summary>
	/// Walks from node up to the root, moving each counter by one and swapping "(old)" for "(new)"
	/// in the text, for example "Hardware (3)" to "Hardware (4)". This depends on the suffix format
	/// written by SetNodeName. int.Parse throws if a counter on the path is empty or not numeric.
	/// </summary>
	private void UpdNodeName(DataTreeNode node, bool bAdd)
	{
		for (DataTreeNode curnode = node; curnode != null; curnode = curnode.ParentNode)
		{
			string olddesc = "(" + curnode.ImageToolTip + ")";
			if (bAdd == true)
			{
				curnode.ImageToolTip = (int.Parse(curnode.ImageToolTip) + 1).ToString();
			}
			else
			{
				curnode.ImageToolTip = (int.Parse(curnode.ImageToolTip) - 1).ToString();
			}
			string newdesc = "(" + curnode.ImageToolTip + ")";
			curnode.Text = curnode.Text.Replace(olddesc, newdesc);
		}
	}

	public void tree_NodeClick(object sender, DataTreeNodeClickEventArgs e)
	{
		DataTreeNode curNode = e.Node;
        if (curNode.Value == "Renralio_HB_Solution")
        {
            ViewState["ShowDetail"] = "true";
            ViewState["sys_solution_id"] = curNode.Text;
            // LoadVal must run before UpDateAccessCount, which reads sys_count from the row it
            // loads.
            LoadVal();
            ViewState["LoadSol"] = "true";
            UpDateAccessCount();
        }
        else
        {
            // Clicking a folder or the root hides the detail controls, but the previous
            // sys_solution_id stays in ViewState.
            ViewState["ShowDetail"] = "false";
        }
		LoadCtrlInfo();
		LoadCtrl();
	}

	// this function adds 1 access count as necessary when a solution document is display
	private void UpDateAccessCount()
	{
		// An empty or NULL sys_count counts as 0, so the first view stores 1. A stored 7 becomes
		// 8. Rows[0] throws if LoadVal found no row for the id.
		int iCount = 0;
		if (!string.IsNullOrEmpty(dsOldValue.Tables[0].Rows[0]["sys_count"].ToString()))
		{
			iCount = Convert.ToInt32(dsOldValue.Tables[0].Rows[0]["sys_count"].ToString());
		}
		iCount++;
		SqlCommand cmd = new SqlCommand();
		cmd.CommandText = "";
		cmd.CommandType = CommandType.Text;
		// Both values go in as parameters, and the id is read from ViewState, which tree_NodeClick
		// set before calling LoadVal.
		string strSql = " UPDATE [solution] "
		+ "SET [sys_count]=@iCount WHERE [sys_solution_id]=@strID";
		SqlParameter para;
		para = new SqlParameter();
		para.ParameterName = "@iCount";
		para.Direction = ParameterDirection.Input;
		para.Value = iCount;
		cmd.Parameters.Add(para);
		para = new SqlParameter();
		para.ParameterName = "@strID";
		para.Direction = ParameterDirection.Input;
		para.Value = ViewState["sys_solution_id"].ToString();
		cmd.Parameters.Add(para);
		cmd.CommandText = strSql;
		LayUtilDA.RunSqlCmd(cmd);
	}

	/// <summary>
	/// Depth-first build. It first adds each child request type of strParent and recurses into it,
	/// then adds the solutions filed directly under strParent that match strKeyWord. For the root,
	/// strParent is empty.
	/// </summary>
	private void LoadSubTree(string strParent, DataTreeNode pNode, string strKeyWord)
	{
		DataSet dsNodes = LibReqClassBR.GetRequestTypeNodes(strParent);
		DataTreeNode node;
		String strfullname;
		if (dsNodes != null && dsNodes.Tables.Count > 0)
		{
			foreach (DataRow dr in dsNodes.Tables[0].Rows)
			{
				node = new DataTreeNode();
				// The first column holds the full request-type path, which becomes the node Value.
				// GetSelReqTypeStr later returns this full path.
				strfullname = dr[0].ToString();
				node.Value = strfullname;
				if (strParent != "")
				{
					// Removes the parent path and one divider character. With parent "Hardware"
					// and child "Hardware/Printer", the text is "Printer".
					node.Text = strfullname.Substring(strParent.Length+1);
				}
				else
				{
					node.Text = strfullname;
				}
				node.ImageUrl = "~/Application_Images/16x16/Folder.gif";
				// The counter starts at "0" so the increments below and in UpdNodeName can parse
				// it.
				node.ImageToolTip = "0";
				pNode.Nodes.Add(node);
				LoadSubTree(strfullname, node, strKeyWord);
			}
		}
		DataSet ds = SolutionDA.GetEUserSoluByReqType(strParent, strKeyWord);
        if (ds != null && ds.Tables.Count > 0)
        {
			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				DataTreeNode childnode = new DataTreeNode();
				childnode.Text = dr["sys_solution_id"].ToString();
				childnode.ImageUrl = "~/Application_Images/16x16/File.gif";
				// This marker Value is how every other method tells a solution leaf from a
				// request-type folder.
				childnode.Value = "Renralio_HB_Solution";
				pNode.Nodes.Add(childnode);
				// Every matching solution adds one to its parent and to each ancestor, so the root
				// ends with the total number of solutions in the tree.
				for (DataTreeNode curnode = pNode; curnode != null; curnode = curnode.ParentNode)
				{
					curnode.ImageToolTip = (int.Parse(curnode.ImageToolTip) + 1).ToString();
				}
				// Opens the path to each match. LoadTree collapses it again when no keyword is
				// set.
				childnode.ExpandAnscestors();
			}
		}
	}

	/// <summary>
	/// Builds "SELECT [solution].*" plus one subquery column per form node whose displaytable is
	/// another table, such as "(SELECT c FROM [t] WHERE [t].a=[solution].b) AS c". The column name
	/// comes from the node's text, the table from displaytable and the link columns from
	/// displaytablelink and mastertablelink. The result replaces dsOldValue.
	/// </summary>
	private void LoadVal()
	{
		if (xmlForm.DocumentElement == null)
		{
			return;
		}
		string mstrTable = "solution";
		string strSql = "SELECT [" + mstrTable + "].* ";
		foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            string displaytable = node.GetAttribute("displaytable");
            string displaytablelink = node.GetAttribute("displaytablelink");
            string mastertablelink = node.GetAttribute("mastertablelink");
            if (displaytable != "" && displaytable != mstrTable)
            {
				strSql = strSql + ", (SELECT " + node.InnerText + " FROM [" + displaytable + "] WHERE [" + displaytable + "]." + displaytablelink + "=[" + mstrTable + "]." + mastertablelink + ") AS " + node.InnerText;
			}
		}
		strSql = strSql + " FROM [" + mstrTable + "]";
		// An empty id produces "= Null", which matches no row under the default ANSI_NULLS
		// setting. dsOldValue is then empty, and GetValue returns the new-record defaults that
		// imgAdd_Click relies on.
		if ((ViewState["sys_solution_id"] == null) || (ViewState["sys_solution_id"].ToString() == ""))
		{
			strSql = strSql + " WHERE sys_solution_id = Null";
		}
		else
		{
			// Single quotes in the id are doubled so an id like it's stays inside the string
			// literal as 'it''s'.
			strSql = strSql + " WHERE sys_solution_id='" + ViewState["sys_solution_id"].ToString().Replace("'", "''") + "'";
        }
		dsOldValue = LayUtilDA.GetDSSQL(strSql);
	}

	private void SetCtrlAtt(Control ctrl)
	{
	}

	/// <summary>
	/// Rescans the form XML on every call. It counts nodes bound to sys_requesttype_id, maps bound
	/// field names to node names, and collects ontab nodes into htTabNode by their ontaborder.
	/// </summary>
	private void LoadCtrlInfo()
	{
		nReqTypeCtrlCnt = 0;
		htChildName = new Hashtable();
		htTabNode = new Hashtable();
		htTabNodeWithInvIndex = new Hashtable();
		int m = 0;
		foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
			if (node.InnerText == "sys_requesttype_id")
			{
				nReqTypeCtrlCnt += 1;
			}
			// && binds tighter than ||, so this reads as (length ≥ 5 and starts with "field") or
			// (length ≥ 4 and starts with "sys_").
			if ((node.Name.Length >= 5) && node.Name.Substring(0,5).ToLower() == "field" || (node.Name.Length >= 4) && node.Name.Substring(0,4).ToLower() == "sys_")
			{
				htChildName[node.InnerText] = node.Name;
			}
			if (LayUtil.GetAttribute(node, "ontab") == "true")
			{
				bShowTab = true;
				string strOrder = LayUtil.GetAttribute(node, "ontaborder");
				// An ontab node with an empty ontaborder never gets a slot and so never becomes a
				// tab.
				if (strOrder != "")
				{
					if (htTabNode[strOrder] == null)
					{
						// The first node to claim an order keeps it. Later nodes with the same
						// order are numbered 1..m in htTabNodeWithInvIndex.
						htTabNode[strOrder] = node;
					}
					else
					{
						m++;
						htTabNodeWithInvIndex[m.ToString()] = node;
					}
				}
			}
		}
		if (m > 0)
		{
			// Each duplicate moves into the lowest free slot from 0 to 99. With orders "0", "0"
			// and "2", the second "0" ends in slot "1". Hashtable key order is not fixed, so the
			// relative order of moved duplicates is not fixed either, and a duplicate is dropped
			// if all 100 slots are taken.
			foreach (string strKey in htTabNodeWithInvIndex.Keys)
			{
				for (int i = 0; i < 100; i++)
				{
					if (htTabNode[i.ToString()] == null)
					{
						htTabNode[i.ToString()] = htTabNodeWithInvIndex[strKey];
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Clears phCtrls and recreates one control per form node. Each ID comes from the node name
	/// ("dd", "text", "lb", "hl", "datepicker" plus the name), so IDs match across postbacks.
	/// ShowDetail decides whether any control is made, except the tab, which is built and then
	/// given zero width. Dropdown font CSS is collected into a style block for StyleArea.
	/// </summary>
	private void LoadCtrl()
	{
		Control parentNode = phCtrls;
		phCtrls.Controls.Clear();
		htChildName = new Hashtable();
		StringBuilder sbStyle = new StringBuilder("<style type=\"text/css\">");
		foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
			// GetValue is called for every node, including labels and images that do not use it.
			// It returns defaults when no record is loaded.
			string strValue = GetValue(node.InnerText);
			// ViewState["LoadSol"] must be present, which Page_Load makes sure of on the first
			// load, or ToString throws.
			if (ViewState["LoadSol"].ToString() == "true" && node.InnerText == "sys_requesttype_id")
			{
				ViewState["LoadSol"] = "";
			}
			if (node.Name == "tab")
			{
				// Tabs are only built when LoadCtrlInfo found at least one ontab node.
				if (bShowTab == true)
				{
					WebTab tab = new WebTab();
					tab.Tabs.Clear();
					// View state is off because the tab and its items are recreated from the XML
					// on every request.
					tab.EnableViewState = false;
					string strWidth = node.GetAttribute("width");
					string strHeight = node.GetAttribute("height");
					if (LayUtil.IsNumeric(strWidth))
					{
						tab.Width = new Unit(strWidth + "px");
					}
					else
					{
						tab.Width = new Unit("200px");
					}
					if (LayUtil.IsNumeric(strHeight))
					{
						tab.Height = new Unit(strHeight + "px");
					}
					else
					{
						tab.Height = new Unit("100px");
					}
					// Keeps only the number, such as "300" for 300px, in strTabHeight.
					strTabHeight = tab.Height.Value.ToString();
					tab.ToolTip = node.GetAttribute("caption");
					tab.Font.Name = node.GetAttribute("font-family");
					tab.Font.Size = new FontUnit(node.GetAttribute("font-sizepx"));
					tab.Style["Top"] = node.GetAttribute("top") + "px";
					tab.Style["Left"] = node.GetAttribute("left") + "px";
					tab.Style["Position"] = "absolute";
					tab.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
					if (node.GetAttribute("tabindex") == "1")
					{
						tab.Focus();
					}

					// The resizing extender below finds the tab by this ID, so the two strings
					// must stay the same.
					tab.ID = "tabMain";

					tab.EnableOverlappingTabs = true;
					tab.TabMoving.Enabled = false;
					Infragistics.WebUI.WebResizingExtender extender = new Infragistics.WebUI.WebResizingExtender();
					extender.TargetControlID = "tabMain";
					// The extender calls client-side functions by these names while and after the
					// tab is resized.
					extender.OnClientResize = "myResizeFnc";
					extender.OnClientResizing = "myResizingFnc";
					extender.HandleClass = "hand0";

					parentNode.Controls.Add(tab);
					parentNode.Controls.Add(extender);

					AddTabs(tab);
					// Without a shown solution the tab still exists, so AddTabs has run and the
					// attachment grid has been bound, but a width of 0 hides it.
					if (ViewState["ShowDetail"].ToString() != "true")
					{
						tab.Width = new Unit("0px");
					}
				}
			}
			else if (node.Name.Length >= 5 && node.Name.Substring(0,5).ToLower() == "label")
			{
				if (ViewState["ShowDetail"].ToString() == "true")
				{
					Label lblName = new Label();
					// RplTm is applied to the label text before display.
					lblName.Text = LayUtil.RplTm(Application, node.InnerText);
					lblName.ID = "lb" + node.Name;
					lblName.Style["Top"] = node.GetAttribute("top") + "px";
					lblName.Style["Left"] = node.GetAttribute("left") + "px";
					lblName.Style["Position"] = "absolute";
					lblName.Font.Name = node.GetAttribute("font-family");
					lblName.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
					lblName.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
					if (node.GetAttribute("font-bold") == "true")
					{
						lblName.Font.Bold = true;
					}
					parentNode.Controls.Add(lblName);
					if (node.GetAttribute("tabindex") == "1")
					{
						lblName.Focus();
					}
				}
			}
			else if (node.Name.Length >= 13 && node.Name.Substring(0,13).ToLower() == "readonlyfield")
			{
				if (ViewState["ShowDetail"].ToString() == "true")
				{
					Label label = new Label();
					label.Text = strValue;
					label.ID = "lb" + node.Name;
					label.Style["Top"] = node.GetAttribute("top") + "px";
					label.Style["Left"] = node.GetAttribute("left") + "px";
					label.Style["Position"] = "absolute";
					label.Font.Name = node.GetAttribute("font-family");
					label.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
					label.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
					parentNode.Controls.Add(label);
					if (node.GetAttribute("tabindex") == "1")
					{
						label.Focus();
					}
				}
			}
			else if (node.Name.Length >= 9 && node.Name.Substring(0,9).ToLower() == "hyperlink")
			{
				if (ViewState["ShowDetail"].ToString() == "true")
				{
					HyperLink hl = new HyperLink();
					hl.Target = node.GetAttribute("target");
					string strInnerText = node.GetAttribute("url");
					// The url attribute is a template. [[sys_link1]] to [[sys_link3]] are replaced
					// with the trimmed record values first, and RplDataVal then fills the
					// remaining placeholders from dsOldValue.
					strInnerText = strInnerText.Replace("[[sys_link1]]", GetValue("sys_link1").Trim());
					strInnerText = strInnerText.Replace("[[sys_link2]]", GetValue("sys_link2").Trim());
					strInnerText = strInnerText.Replace("[[sys_link3]]", GetValue("sys_link3").Trim());
					hl.NavigateUrl = LayUtil.RplDataVal(strInnerText, dsOldValue);
					if ((strInnerText != "") && (strInnerText.ToLower() != "http://"))
					{
						if (node.GetAttribute("image") != "")
						{
							hl.ImageUrl = node.GetAttribute("image");
							hl.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
						}
						else
						{
							hl.Text = LayUtil.RplTm(Application, node.InnerText);
							hl.Font.Name = node.GetAttribute("font-family");
							hl.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
							hl.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
						}
						hl.ID = "hl" + node.Name;
						if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
						{
							hl.TabIndex = short.Parse(node.GetAttribute("tabindex"));
						}
						hl.Style["Top"] = node.GetAttribute("top") + "px";
						hl.Style["Left"] = node.GetAttribute("left") + "px";
						hl.Style["Position"] = "absolute";
						parentNode.Controls.Add(hl);
						if (node.GetAttribute("tabindex") == "1")
						{
							hl.Focus();
						}
					}
				}
			}
			else if (node.Name.Length >= 5 && node.Name.Substring(0,5).ToLower() == "field")
			{
				if (ViewState["ShowDetail"].ToString() == "true")
				{
					// A "fieldc" node becomes a dropdown filled from the named list in its
					// "values" attribute. Any other "field" node is drawn according to its column
					// type.
					if (node.Name.Length >= 6 && node.Name.Substring(0,6).ToLower() == "fieldc")
					{
						WebDropDown dd = new WebDropDown();
						dd.ID = "dd" + node.Name;
						if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
						{
							dd.TabIndex = short.Parse(node.GetAttribute("tabindex"));
						}
						string strddwidth = node.GetAttribute("width");
						if (!LayUtil.IsNumeric(strddwidth))
						{
							strddwidth = LayUtil.DDDefWidth;
						}
						dd.Width = new Unit(strddwidth + "px");
						sbStyle.Append(LayUtil.GetDropDownFontCss(dd, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));
						dd.Style["Top"] = node.GetAttribute("top") + "px";
						dd.Style["Left"] = node.GetAttribute("left") + "px";
						dd.Style["Position"] = "absolute";
						// The z-index is 20000 minus the top offset, so controls higher on the
						// page stack above lower ones. A top of 100 gives 19900 and a top of 300
						// gives 19700, so an opened list is not covered by a dropdown below it. A
						// non-numeric top keeps 20000.
						string strZindex = "20000";
						string strLocation = node.GetAttribute("top");
						int iLocation = 0;
						if (int.TryParse(strLocation, out iLocation))
						{
							int i = 20000 - iLocation;
							strZindex = i.ToString();
						}
						dd.Style["Z-Index"] = strZindex;
						dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
						dd.DropDownContainerHeight = new Unit("0px");
						dd.Font.Name = node.GetAttribute("font-family");
						dd.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
						dd.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
						dd.DisplayMode = DropDownDisplayMode.DropDown;
						bool bEmpty = false;
						if (node.GetAttribute("userreq") != "true")
						{
							bEmpty = true;
						}
						SetDropDown(dd, node.GetAttribute("values"), bEmpty);
						if (strValue != "")
						{
							// Only a non-empty stored value overrides the selection that
							// SetDropDown made.
							dd.SelectedValue = strValue;
						}
						parentNode.Controls.Add(dd);
						if (node.GetAttribute("tabindex") == "1")
						{
							dd.Focus();
						}
					}
					else
					{
						// An empty type means the name does not resolve to a type for the solution
						// table, and the node draws nothing.
						string strType = DataDesignDA.GetFieldType("solution", node.InnerText);
                        if (strType != "")
                        {
							if (node.GetAttribute("htmleditor") == "true")
							{
								var edt = LayUtil.CreateHTMLEditor(this.Page, node);

								edt.Content = strValue;

								// The editor is disabled, so the content is shown for reading
								// only.
								edt.Enabled = false;
								HtmlGenericControl div = new HtmlGenericControl("div");
								div.Style["Top"] = node.GetAttribute("top") + "px";
								div.Style["Left"] = node.GetAttribute("left") + "px";
								div.Style["Position"] = "absolute";
								div.Controls.Add(edt);
								parentNode.Controls.Add(div);
								if (node.GetAttribute("tabindex") == "1")
								{
									edt.Focus();
								}
							}
							else if (strType == "DateTime")
							{
								string strWidth = node.GetAttribute("width");
								if (!LayUtil.IsNumeric(strWidth))
								{
									strWidth = LayUtil.DatePickerDefWidth;
								}
								WebDatePicker tb = new WebDatePicker();
								tb.Width = new Unit(strWidth + "px");
								tb.ID = "datepicker" + node.Name;
								// "g" is the general short date and short time pattern, used for
								// both display and edit.
								tb.DisplayModeFormat = "g";
								tb.EditModeFormat = "g";
								tb.Buttons.SpinButtonsDisplay = ButtonDisplay.OnRight;
								tb.Font.Name = node.GetAttribute("font-family");
								tb.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
								tb.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
								tb.Style["Top"] = node.GetAttribute("top") + "px";
								tb.Style["Left"] = node.GetAttribute("left") + "px";
								tb.Style["Position"] = "absolute";
								tb.CalendarAnimation.SlideOpenDirection = SlideDirection.Down;
								if (strValue != "")
								{
									// DateTime.Parse uses the current culture and throws on text
									// it cannot read.
									var dpdt = DateTime.Parse(strValue);
									tb.Value = dpdt;
								}
								else if (node.GetAttribute("autopopulate") == "true")
								{
									DateTime dt = DateTime.Now;
									tb.Value = dt;
								}
								else
								{
									tb.Nullable = true;
									tb.Value = null;
								}
								parentNode.Controls.Add(tb);
								if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
								{
									tb.TabIndex = short.Parse(node.GetAttribute("tabindex"));
								}
								if (node.GetAttribute("tabindex") == "1")
								{
									tb.Focus();
								}
							}
							else
							{
								System.Web.UI.WebControls.TextBox text = new System.Web.UI.WebControls.TextBox();
								text.ID = "text" + node.Name;
								if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
								{
									text.TabIndex = short.Parse(node.GetAttribute("tabindex"));
								}
								text.Style["Top"] = node.GetAttribute("top") + "px";
								text.Style["Left"] = node.GetAttribute("left") + "px";
								text.Style["Position"] = "absolute";
								text.Font.Name = node.GetAttribute("font-family");
								text.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
								text.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
								string strWidth = node.GetAttribute("width");
								if (!LayUtil.IsNumeric(strWidth))
								{
									strWidth = LayUtil.TextDefWidth;
								}
								text.Width = new Unit(strWidth + "px");
								string strHeight = node.GetAttribute("height");
								// A numeric height switches the box to multi-line. Without one it
								// stays a single line.
								if (LayUtil.IsNumeric(strHeight))
								{
									text.TextMode = System.Web.UI.WebControls.TextBoxMode.MultiLine;
									text.Height = new Unit(strHeight + "px");
								}
								// Decimal columns show two places, so "12.5" becomes "12.50".
								// Non-numeric text is shown unchanged.
								if ((strType == "Decimal") && LayUtil.IsNumeric(strValue))
								{
									strValue = string.Format("{0:F2}", decimal.Parse(strValue));
								}
								text.Text = strValue;
								parentNode.Controls.Add(text);
								if (node.GetAttribute("tabindex") == "1")
								{
									text.Focus();
								}
							}
						}
					}
				}
			}
			else if (node.Name.Length >= 5 && node.Name.Substring(0,5).ToLower() == "image")
			{
				if (ViewState["ShowDetail"].ToString() == "true")
				{
					HtmlImage img = new HtmlImage();
					img.Src = node.InnerText;
					img.Border = 0;
					img.Style["Cursor"] = "auto !important";
					img.Style["Top"] = node.GetAttribute("top") + "px";
					img.Style["Left"] = node.GetAttribute("left") + "px";
					img.Style["Position"] = "absolute";
					if (LayUtil.IsNumeric(node.GetAttribute("width")))
					{
						img.Width = int.Parse(node.GetAttribute("width"));
					}
					if (LayUtil.IsNumeric(node.GetAttribute("height")))
					{
						img.Height = int.Parse(node.GetAttribute("height"));
					}
					parentNode.Controls.Add(img);
					if (node.GetAttribute("tabindex") == "1")
					{
						img.Focus();
					}
				}
			}
			else if (node.Name.Length >= 5 && node.Name.Substring(0,5).ToLower() == "sys_b")
			{
				// Only sys_button6 is drawn. Its image and alt text show the number of attachments
				// on the current solution.
				if (ViewState["ShowDetail"].ToString() == "true" && node.Name == "sys_button6")
				{
					string imgUrl = node.GetAttribute("image");
					int count = SolutionDA.GetSolutionAttchCnt(ViewState["sys_solution_id"].ToString());
					// The hasitemsimage picture replaces the normal one only when there is at
					// least one attachment and that attribute is set.
					if (count > 0 && node.GetAttribute("hasitemsimage") != "")
					{
						imgUrl = node.GetAttribute("hasitemsimage");
					}
					ImageButton imgButton = new ImageButton();
					imgButton.ImageUrl = imgUrl;
					// Reads like "Attachments (3 items)", with the term taken through RplTm.
					imgButton.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt")) + " (" + count.ToString() + " items)";
					imgButton.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt")) + " (" + count.ToString() + " items)";
					imgButton.Style["cursor"] = "hand";
					imgButton.Style["Top"] = node.GetAttribute("top") + "px";
					imgButton.Style["Left"] = node.GetAttribute("left") + "px";
					imgButton.Style["Position"] = "absolute";
					parentNode.Controls.Add(imgButton);
					if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
					{
						imgButton.TabIndex = short.Parse(node.GetAttribute("tabindex"));
					}
					if (node.GetAttribute("tabindex") == "1")
					{
						imgButton.Focus();
					}
				}
			}
			else if (ViewState["ShowDetail"].ToString() == "true" && node.Name.Length >= 4 && node.Name.Substring(0,4).ToLower() == "sys_")
			{
				// The problem and solution descriptions are never drawn here. With ontab="true"
				// AddTabs shows them in tabs, and otherwise continue skips them.
				if (node.InnerText == "sys_problemdesc" || node.InnerText == "sys_solutiondesc")
				{
					string content = LayUtil.GetAttribute(node, "ontab");
					if (content != "true")
					{
						continue;
					}
				}
				else if (node.InnerText == "sys_solution_popup" || node.InnerText == "sys_selfservice")
				{
					WebDropDown dd = new WebDropDown();
					dd.ID = "dd" + node.Name;
					if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
					{
						dd.TabIndex = short.Parse(node.GetAttribute("tabindex"));
					}
					string strddwidth = node.GetAttribute("width");
					if (!LayUtil.IsNumeric(strddwidth))
					{
						strddwidth = LayUtil.DDDefWidth;
					}
					dd.Width = new Unit(strddwidth + "px");
					sbStyle.Append(LayUtil.GetDropDownFontCss(dd, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));
					dd.Style["Top"] = node.GetAttribute("top") + "px";
					dd.Style["Left"] = node.GetAttribute("left") + "px";
					dd.Style["Position"] = "absolute";
					string strZindex = "20000";
					string strLocation = node.GetAttribute("top");
					int iLocation = 0;
					if (int.TryParse(strLocation, out iLocation))
					{
						strZindex = (20000 - iLocation).ToString();
					}
					dd.Style["Z-Index"] = strZindex;
					dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
					dd.DropDownContainerHeight = new Unit("0px");
					dd.Font.Name = node.GetAttribute("font-family");
					dd.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
					dd.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
					DropDownItem ddi = new DropDownItem("Yes", "1");
					dd.Items.Add(ddi);
					ddi = new DropDownItem("No", "0");
					dd.Items.Add(ddi);
					if (strValue == "1")
					{
						dd.SelectedValue = "1";
					}
					else
					{
						dd.SelectedValue = "0";
					}
					parentNode.Controls.Add(dd);
					if (node.GetAttribute("tabindex") == "1")
					{
						dd.Focus();
					}
				}
				else if (node.InnerText == "sys_requesttype_id")
				{
					System.Web.UI.WebControls.TextBox text = new System.Web.UI.WebControls.TextBox();
					text.Text = strValue;
					text.ID = "text" + node.Name;
					string strWidth = node.GetAttribute("width");
					if (!LayUtil.IsNumeric(strWidth))
					{
						strWidth = LayUtil.TextDefWidth;
					}
					text.Width = new Unit(strWidth + "px");
					text.Font.Name = node.GetAttribute("font-family");
					text.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
					text.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
					text.ReadOnly = true;
					text.Style["Top"] = node.GetAttribute("top") + "px";
					text.Style["Left"] = node.GetAttribute("left") + "px";
					text.Style["Position"] = "absolute";
					string strHeight = node.GetAttribute("height");
					if (LayUtil.IsNumeric(strHeight))
					{
						text.TextMode = System.Web.UI.WebControls.TextBoxMode.MultiLine;
						text.Height = new Unit(strHeight + "px");
					}
					parentNode.Controls.Add(text);
				}
				else
				{
					// Other sys_ fields render as a disabled HTML editor or a read-only text box,
					// following the same width, height and multi-line rules as the field branch.
					if (node.GetAttribute("htmleditor") == "true")
					{
						var edt = LayUtil.CreateHTMLEditor(this.Page, node);

						edt.Content = strValue;

						edt.Enabled = false;
						HtmlGenericControl div = new HtmlGenericControl("div");
						div.Style["Top"] = node.GetAttribute("top") + "px";
						div.Style["Left"] = node.GetAttribute("left") + "px";
						div.Style["Position"] = "absolute";
						div.Controls.Add(edt);
						parentNode.Controls.Add(div);
						if (node.GetAttribute("tabindex") == "1")
						{
							edt.Focus();
						}
					}
					else
					{
						System.Web.UI.WebControls.TextBox text = new System.Web.UI.WebControls.TextBox();
						text.Text = strValue;
						text.ID = "text" + node.Name;
						if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
						{
							text.TabIndex = short.Parse(node.GetAttribute("tabindex"));
						}
						string strWidth = node.GetAttribute("width");
						if (!LayUtil.IsNumeric(strWidth))
						{
							strWidth = LayUtil.TextDefWidth;
						}
						text.Width = new Unit(strWidth + "px");
						text.Style["Top"] = node.GetAttribute("top") + "px";
						text.Style["Left"] = node.GetAttribute("left") + "px";
						text.Style["Position"] = "absolute";
						text.Font.Name = node.GetAttribute("font-family");
						text.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
						text.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
						string strHeight = node.GetAttribute("height");
						if (LayUtil.IsNumeric(strHeight))
						{
							text.TextMode = System.Web.UI.WebControls.TextBoxMode.MultiLine;
							text.Height = new Unit(strHeight + "px");
						}
						text.ReadOnly = true;
						parentNode.Controls.Add(text);
						if (node.GetAttribute("tabindex") == "1")
						{
							text.Focus();
						}
					}
				}
			}
		}
		// The collected dropdown font rules are closed and replace the contents of StyleArea on
		// every call.
		sbStyle.AppendLine("</style>");
		StyleArea.InnerHtml = sbStyle.ToString();
	}

    /// <summary>
    /// True only when fieldreadonly="true" and a child element named readonlyuser… has a user
    /// attribute equal to Session["User"], ignoring case.
    /// </summary>
    private bool UserReadOnly(XmlElement node)
    {
        bool bRet = false;
        if (node.GetAttribute("fieldreadonly") == "true")
        {
			foreach (XmlNode ch in node.ChildNodes)
            {
				if (ch.Name.Length >= 12 && ch.Name.Substring(0,12).ToLower() == "readonlyuser" && LayUtil.GetAttribute(ch, "user").ToLower() == Session["User"].ToString().ToLower())
				{
					bRet = true;
					break;
				}
			}
		}
        return bRet;
    }

	/// <summary>
	/// Adds an empty first item, then one item per "listitem" row, using that text as both the
	/// display text and the value.
	/// </summary>
	private void SetDropDown(WebDropDown dd, string strList, bool bEmpty)
	{
        DataSet ds = LibComboDA.GetSubItemList(strList);
        DropDownItem myitem = new DropDownItem("", "");
        dd.Items.Add(myitem);
        if ((ds != null) && (ds.Tables.Count > 0))
        {
			foreach (DataRow row in ds.Tables[0].Rows)
            {
				myitem = new DropDownItem(row["listitem"].ToString(), row["listitem"].ToString());
				dd.Items.Add(myitem);
			}
            dd.SelectedValue = strList;
		}
	}

	/// <summary>
	/// Looks in phCtrls for the dropdown "ddsys_requesttype_id" plus the depth, and returns its
	/// selected value, or "" when there is no such control.
	/// </summary>
	private string GetReqTypeDD(int nDepth)
	{
		string strRet = "";
		Control parentNode = phCtrls;
		WebDropDown dd = (WebDropDown)parentNode.FindControl("ddsys_requesttype_id" + nDepth.ToString());
        if (dd != null)
        {
			strRet = dd.SelectedValue;
        }
        else
        {
            strRet = "";
        }
		return strRet;
	}

	/// <summary>
	/// Joins levels 1 to nDepth−1 with "/". With nDepth 3 and levels "Hardware" and "Printer" it
	/// returns "Hardware/Printer". nDepth 1 returns "". A missing level adds an empty segment.
	/// </summary>
	private string GetParentReqType(int nDepth)
	{
		string strDivider = "/";
		string strRet = "";
		for (int i = 1; i < nDepth; i++)
		{
			if (i != 1)
			{
				strRet = strRet + strDivider;
			}
			strRet = strRet + GetReqTypeDD(i);
		}
		return strRet;
	}

	/// <summary>
	/// A user value of "0" for sys_priorityaccesssite lists every priority, and anything else lists
	/// only the priorities for the user's site. "(None)", with an empty value, is always the first
	/// item.
	/// </summary>
	private void SetDDPriority(WebDropDown dd, string strVal)
	{
		string strUserSite = GetUserVal("sys_priorityaccesssite");
		DataSet ds;
		if (strUserSite == "0")
		{
			ds = LibPriorityDA.GetPriorityInfo("");
		}
		else
		{
			ds = LibPriorityDA.GetUserSitePri(Session["User"].ToString());
		}
		DropDownItem myitem = new DropDownItem("(None)", "");
		dd.Items.Add(myitem);
		if ((ds != null) && (ds.Tables.Count > 0))
		{
			foreach (DataRow row in ds.Tables[0].Rows)
			{
				myitem = new DropDownItem(row["sys_priority_id"].ToString(), row["sys_priority_id"].ToString());
				dd.Items.Add(myitem);
			}
		}
		return;
	}

	/// <summary>
	/// Returns "" when dsUser has no row, and also when the column does not exist, because the
	/// exception is caught.
	/// </summary>
	public string GetUserVal(string strField)
	{
        if (dsUser == null || dsUser.Tables.Count <= 0 || dsUser.Tables[0].Rows.Count <= 0)
        {
            return "";
        }
        try
        {
			return dsUser.Tables[0].Rows[0][strField].ToString();
		}
		catch 
		{
			return "";
		}
	}

	/// <summary>
	/// Depth-first, pre-order search that returns the first node whose Value equals strReqType, or
	/// null.
	/// </summary>
	private DataTreeNode GetNodeByReqType(DataTreeNode node, string strReqType)
	{
		if (node.Value == strReqType)
		{
			return node;
		}
		foreach (DataTreeNode curnode in node.Nodes)
        {
			DataTreeNode nRet = GetNodeByReqType(curnode, strReqType);
            if (nRet != null)
            {
                return nRet;
            }
		}
        return null;
	}

	/// <summary>
	/// Climbs from a selected solution leaf to its folder and returns that folder's full
	/// request-type path, stored in Value. With the root selected it returns "", which is the
	/// root's Value.
	/// </summary>
	private string GetSelReqTypeStr()
	{
		if (tree.SelectedNodes.Count <= 0)
		{
			return "";
		}
		DataTreeNode curNode = tree.SelectedNodes[0];
        while (curNode != null && curNode.Value == "Renralio_HB_Solution")
        {
            curNode = curNode.ParentNode;
        }
		if (curNode != null)
		{
			return curNode.Value;
		}
		return "";
	}

	/// <summary>
	/// Falls back to the root when nothing is selected, and maps a selected solution leaf to its
	/// parent folder.
	/// </summary>
	private DataTreeNode GetSelReqTypeNode()
	{
		if (tree.SelectedNodes.Count <= 0)
		{
			return tree.Nodes[0];
		}
		DataTreeNode curNode = tree.SelectedNodes[0];
        if (curNode.Value == "Renralio_HB_Solution")
        {
            return curNode.ParentNode;
        }

        return curNode;
	}

	/// <summary>
	/// With no loaded row it gives defaults: sys_solution_id reads "(New Solution)" when the term
	/// is "Solution", sys_requesttype_id follows the tree selection, and everything else is "".
	/// With a row it returns the column as text. A NULL column gives "", and an unknown column name
	/// is caught and also gives "".
	/// </summary>
	public string GetValue(string strField)
	{
        if (dsOldValue == null || dsOldValue.Tables.Count <= 0 || dsOldValue.Tables[0].Rows.Count <= 0)
        {
            string strRet = "";
			switch (strField)
			{
				case "sys_solution_id":
					strRet = "(New " + Application["appsolutionterm"] + ")";
					break;
				case "sys_requesttype_id":
					strRet = GetSelReqTypeStr();
					break;
				default:
					strRet = "";
					break;
			}
			return strRet;
		}
		try 
		{
			DataRow dr = dsOldValue.Tables[0].Rows[0];
			return dr[strField].ToString();
		}
		catch
		{
			return "";
		}
	}

	protected void imgSearch_Click(object sender, System.Web.UI.ImageClickEventArgs e)
	{
		// textKeyWord.Text is the filter, so this rebuilds the tree with only the matching
		// solutions.
		LoadTree();
	}

	protected void imgAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e)
	{
		// An empty id makes LoadVal return no row, so GetValue supplies the new-record defaults.
		// ShowDetail is not changed here, so the detail controls appear only if it is already
		// "true".
		ViewState["sys_solution_id"] = "";
		phCtrls.Visible = true;
		LoadVal();
		ViewState["LoadSol"] = "true";
		LoadCtrlInfo();
		LoadCtrl();
	}

    public string strTabHeight;
	/// <summary>
	/// Walks the order slots n = 0, 1, … and counts in i each filled slot it meets, stopping after
	/// htTabNode.Count filled slots or at slot 255, the byte limit. Only the sys_problemdesc and
	/// sys_solutiondesc fields and the sys_button6 node become tabs. Other slotted nodes are
	/// counted and skipped.
	/// </summary>
	private void AddTabs(WebTab tab)
	{
		int i = 0;
		byte n = 0;
		htTabOrders = new Hashtable();
		htTabs = new Hashtable();
		htTabText = new Hashtable();
		htTabName = new Hashtable();
		while (i < htTabNode.Count && n < 255)
		{
			if (htTabNode[n.ToString()] == null)
			{
				n = (byte)(n + 1);
			}
			else
			{
				XmlNode node = (XmlNode)htTabNode[n.ToString()];
                
                if (!(node.InnerText == "sys_problemdesc" || node.InnerText == "sys_solutiondesc" || node.Name == "sys_button6"))
				{
					n = (byte)(n + 1);
					i += 1;
				}
				else
				{
					// Records which order slot produced the tab at this index before the item is
					// added.
					htTabOrders[tab.Tabs.Count.ToString()] = n.ToString();
					ContentTabItem item = new ContentTabItem();
					tab.Tabs.Add(item);
					item.ScrollBars = Infragistics.Web.UI.ContentOverflow.Hidden;
					item.ScrollBars = Infragistics.Web.UI.ContentOverflow.Auto;
					item.Text = LayUtil.GetAttribute(node, "caption");
					string strValue = GetValue(node.InnerText);

                    
                    if (node.Name == "sys_button6")
                    {
                        var tblAttach = new HtmlTable();
                        var trAttach = new HtmlTableRow();
                        var tdAttach = new HtmlTableCell();
                        trAttach.Cells.Add(tdAttach);

                        // The attachment grid is moved from phDG into this tab. For end users,
                        // when appenduserattachdelete is "false", its "Delete" column is removed
                        // first.
                        dgAttach.Visible = true;
                        if (Session["Role"].ToString() == "enduser" &&
                            SysDA.GetSettingValue("appenduserattachdelete", this.Application) == "false")
                        {
                            var del = (Infragistics.Web.UI.GridControls.TemplateDataField)dgAttach.Columns["Delete"];
                            if (del != null)
                            {
                                dgAttach.Columns.Remove(del);
                            }
                        }

                        this.phDG.Controls.Remove(this.dgAttach);
                        tdAttach.Controls.Add(this.dgAttach);
                        tblAttach.Controls.Add(trAttach);
                        tblAttach.Width = "100%";
                        tdAttach.Width = "100%";
                        item.Controls.Add(tblAttach);

                        htTabs["attach"] = item;
                        htTabText["attach"] = LayUtil.RplTm(Application, node.InnerText);
                        htTabName["attach"] = node.Name;

                        // UpdateAttachList reads htTabs["attach"], so it must run after the
                        // entries above are stored.
                        UpdateAttachList();
                        // Stores a return address that carries this tab's field name and the
                        // current solution id.
                        Session["ButtonBack"] = "UserSolu.aspx?field=" + node.Name + "&sys_solution_id=" + ViewState["sys_solution_id"];
					}
					else if (LayUtil.GetAttribute(node, "htmleditor") == "true")
					{
						var edt = LayUtil.CreateHTMLEditorInTab(this.Page, node);

						edt.Content = strValue;
						edt.EnableResize = false;
                        edt.Height = new Unit("92%");
						item.Controls.Add(edt);
						if (node.InnerText == "sys_problemdesc")
						{
							this.edtProblem = edt;
						}
						else if (node.InnerText == "sys_solutiondesc")
						{
							this.edtSolution = edt;
						}
						edt.Enabled = true;
						// Preview mode shows the HTML content without editing, and the editor is
						// still enabled so its client load handler runs.
						edt.EditModes = Telerik.Web.UI.EditModes.Preview;
						edt.ToolbarMode = Telerik.Web.UI.EditorToolbarMode.Floating;
						edt.OnClientLoad = "OnClientLoad";
					}
					else
					{
						System.Web.UI.WebControls.TextBox txt = new System.Web.UI.WebControls.TextBox();
						txt.ID = "text" + node.Name;
						txt.Font.Name = LayUtil.GetAttribute(node, "font-family");
						txt.Font.Size = new FontUnit(LayUtil.GetAttribute(node, "font-size") + "px");
						txt.ForeColor = LayUtil.GetColorFrmStr(LayUtil.GetAttribute(node, "color"));
						txt.Width = new Unit("100%");

						txt.TextMode = System.Web.UI.WebControls.TextBoxMode.MultiLine;

						txt.Height = new Unit("100%");
						txt.Style["overflow"] = "auto";
						txt.Style["height"] = "100%";
						txt.Style["width"] = "100%";
						txt.Style["position"] = "relative";
						// RplTm is applied to the stored value before it appears in the text box.
						txt.Text = LayUtil.RplTm(Application, strValue);
						
						item.Controls.Add(txt);
					}
					item.BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());
					item.ImageAltText = node.Name;
					// The tab whose node name matches the "field" query value opens selected.
					if (ViewState["field"].ToString() == node.Name)
					{
						tab.SelectedIndex = item.Index;
					}
					tab.ClientEvents.SelectedIndexChanged = "";
					n = (byte)(n + 1);
					i += 1;
				}
            }
		}
	}

	/// <summary>
	/// Clears the keyword without rebuilding the tree, hides the detail placeholder, collapses
	/// everything below the first level, and selects the root when nothing is selected.
	/// </summary>
	protected void imgRestore_Click(object sender, System.Web.UI.ImageClickEventArgs e)
	{
		textKeyWord.Text = "";
		phCtrls.Visible = false;
		DataTreeNode node = tree.Nodes[0];
		node.Expanded = true;
		foreach (DataTreeNode rnode in node.Nodes)
		{
			rnode.CollapseChildren();
		}
		if (tree.SelectedNodes == null || tree.SelectedNodes.Count == 0)
		{
			node.Selected = true;
		}
        LayUtil.SetFont(tree, Application);
	}

	/// <summary>
	/// Rebinds the grid to the current solution's attachments, or to nothing when no id is set. It
	/// then sets the tab caption to the term plus the row count, for example "Attachments (2)" or
	/// "Attachments (0)". The returned DataSet must have at least one table.
	/// </summary>
	private void UpdateAttachList()
	{
		dgAttach.ClearDataSource();
        string strSolutionID = Convert.ToString(ViewState["sys_solution_id"]);
        if (!string.IsNullOrEmpty(strSolutionID))
            dgAttach.DataSource = SolutionDA.GetSolutionAttachment(strSolutionID);
        else
            dgAttach.DataSource = null;
		dgAttach.DataBind();
		ContentTabItem item = (ContentTabItem)htTabs["attach"];
		DataSet dsAttach = (DataSet)dgAttach.DataSource;
		if (dsAttach != null && dsAttach.Tables[0].Rows.Count > 0)
		{
			item.Text = htTabText["attach"] + " (" + dsAttach.Tables[0].Rows.Count.ToString() + ")";
		}
		else
		{
			item.Text = htTabText["attach"] + " (0)";
		}
	}

	public string GetAttachUrl(object obj)
	{ 
		// Called from the grid markup. The file name is URL-encoded and the current solution id
		// from ViewState is appended as a second query value.
		return "~/GetAttachment.aspx?fn=" + Server.UrlEncode(obj.ToString()) + "&sys_solution_id=" + ViewState["sys_solution_id"].ToString();
	}
}
