/*
 * Runs an admin page that lists email keywords in a grid and edits them through dialogs. Each
 * keyword carries a request type, request class, request status and case-sensitivity flag. On
 * every request UpdateList reloads the keywords and rewrites their id columns into display text
 * before binding. Edit links fill the dialog from the stored row, keeping the original keyword in
 * textNameH so Update and Delete can find the record after a rename. A tree dialog picks the
 * request type: paths are split into nodes when the tree is built and joined with "/" again when a
 * node is clicked. A chart label renderer formats labels from a DataTable row.
 */
using System;
using System.Web.Profile;
using ASP;
using System.Web;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.NavigationControls;

/// <summary>
/// Builds a chart label from the row at the context's DATA_ROW index: column 0 followed by column 1
/// in parentheses, so a row ("Email", 12) gives "Email (12)". An index at or past the row count
/// gives an empty label.
/// </summary>
public class MyLabelRendererReportXLS : IRenderLabel
{
    private DataTable _dt;

    public MyLabelRendererReportXLS(DataTable dt)
    {
        _dt = dt;
    }
    public string ToString(System.Collections.Hashtable context)
    {
        int nItemInd = (int)context["DATA_ROW"];
        if (nItemInd < _dt.Rows.Count)
        {
            return _dt.Rows[nItemInd][0].ToString() + " (" + _dt.Rows[nItemInd][1].ToString() + ")";
        }
        return "";
    }
}

public partial class Admin_LibEmailKeyWords : System.Web.UI.Page
{
    /// <summary>
    /// Holds the grid data after UpdateList has replaced the class, type and status ids with
    /// display text, so its cells are not raw ids.
    /// </summary>
    public DataSet ds;
    /// <summary>
    /// Maps request class id to description; it is filled only in InitMyCtrl, on the first load.
    /// </summary>
    public Hashtable htReqClassDesc;

    new protected DefaultProfile Profile
    {
        get { return HttpContext.Current.Profile as DefaultProfile; }
    }

    new protected global_asax ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance as global_asax;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        // UpdateList runs on every request, postbacks included, so the grid is rebound before any
        // click handler runs; handlers that change data rebind again through UpdatePage.
        UpdateList();

        if (!IsPostBack)
        {
            // Dialogs and dropdowns are set up only on the first load; the dropdown items then
            // come back with the page state, and adding them again would duplicate them.
            InitMyCtrl();
        }
    }

    private void InitMyCtrl()
    {
        dialogInfo.WindowState = DialogWindowState.Hidden;
        dialogInfo.Header.CaptionText = "Edit Email Keyword";
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogHidden.WindowState = DialogWindowState.Hidden;
        dialogRequestTypes.WindowState = DialogWindowState.Hidden;

        // Column headers and labels use the configurable request terms from application state
        // rather than fixed words.
        dg.Columns[2].Header.Text = Application["apprequesttypeterm"].ToString();
        dg.Columns[3].Header.Text = Application["apprequestterm"].ToString() + " Class";

        lbReqType2.Text = Application["apprequesttypeterm"].ToString();
        lbReqClass.Text = Application["apprequestterm"] + " Class";

        Infragistics.Web.UI.ListControls.DropDownItem dItem;
        htReqClassDesc = new Hashtable();

        // This local ds hides the page's ds field, so the grid data is untouched here.
        DataSet ds = LibReqClassBR.GetReqClassList();
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                htReqClassDesc[dr["sys_requestclass_id"].ToString()] = dr["sys_requestclass_desc"].ToString();
            }
        } //end if

        // The default entry shows the default class's description when the lookup table has it,
        // otherwise the raw default id. Its value is "def", which btnUpdate_Click saves as an
        // empty class.
        if (htReqClassDesc[Application["appdefaultreqclass"].ToString()] != null)
        {
            dItem = new Infragistics.Web.UI.ListControls.DropDownItem("System Default: " + htReqClassDesc[Application["appdefaultreqclass"].ToString()].ToString(), "def");
        }
        else
        {
            dItem = new Infragistics.Web.UI.ListControls.DropDownItem("System Default: " + Application["appdefaultreqclass"].ToString(), "def");
        }
        ddReqClass.Items.Add(dItem);

        //add empty option for no change
        dItem = new Infragistics.Web.UI.ListControls.DropDownItem("No Change", "");
        ddReqClass.Items.Add(dItem);

        // The resulting order is the "System Default" entry, then "No Change", then one entry per
        // request class.
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                dItem = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_requestclass_desc"].ToString(), dr["sys_requestclass_id"].ToString());
                ddReqClass.Items.Add(dItem);
            }
        }

        //request status
        lbReqStatus.Text = Application["apprequestterm"] + " Status";

        Infragistics.Web.UI.ListControls.DropDownItem dItem2;
        DataSet ds2 = LibReqStatusDA.GetReqStatusList("");
        //add empty option for no change
        dItem2 = new Infragistics.Web.UI.ListControls.DropDownItem("No Change", "-1");
        ddReqStatus.Items.Add(dItem2);

        if (ds2 != null && ds2.Tables.Count > 0)
        {
            foreach (DataRow dr in ds2.Tables[0].Rows)
            {
                dItem2 = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_status"].ToString(), dr["sys_status_ID"].ToString());
                ddReqStatus.Items.Add(dItem2);
            }
        }

        this.treeRequestTypes.SelectionChanged += new Infragistics.Web.UI.NavigationControls.DataTreeSelectionEventHandler(treeRequestTypes_SelectionChanged);

        LayUtil.SetFont(form1, Application);
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        // InitializeRow is attached in OnInit so the handler is in place on every request before
        // UpdateList binds the grid in Page_Load.
        this.dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        dg.ClearDataSource();
        // Called with an empty keyword; btnEditPre_Clicked passes a single keyword to the same
        // method to load one row.
        ds = LibEmailKeyWordsDA.GetItemInfo("");
        if (ds == null || ds.Tables.Count <= 0) return;

        //convert reqclasid to request class
        if ((ds != null) || (ds.Tables.Count > 0))
        {
            // Each row is rewritten in place for display only. The edit dialog reloads raw values
            // through GetItemInfo, so it never reads these cells.
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // An empty class becomes "No Change" and is then looked up like an id; whenever
                // the lookup returns rows, the description of the last row replaces the cell.
                if (row["sys_requestclass_id"].ToString() == "")
                {
                    row["sys_requestclass_id"] = "No Change";
                }

                DataSet ds2 = LibReqClassDA.GetReqClass(row["sys_requestclass_id"].ToString());
                if ((ds2 != null) || (ds2.Tables.Count > 0))
                {
                    foreach (DataRow row2 in ds2.Tables[0].Rows)
                    {
                        row["sys_requestclass_id"] = row2["sys_requestclass_desc"];
                    }
                }

                //convert req type id to req type
                if (row["sys_requesttype_id"].ToString() == "")
                {
                    row["sys_requesttype_id"] = "No Change";
                }

                //convert status id to request status
                if (row["sys_request_status"].ToString() != "" && row["sys_request_status"].ToString() != "-1")
                {
                    DataSet ds3 = LibEmailKeyWordsDA.GetStatusItem(row["sys_request_status"].ToString());
                    foreach (DataRow row3 in ds3.Tables[0].Rows)
                    {
                        row["sys_request_status"] = row3["sys_status"];
                    }
                }
                else
                {
                    row["sys_request_status"] = "No Change";
                }
            }
        } //end if
        dg.DataSource = ds;
        dg.DataBind();
    }

    /// <summary>
    /// Opens the edit dialog for the keyword in the clicked link's CommandArgument. It stores that
    /// keyword in textNameH as the record's original name, which btnUpdate_Click and btnDel_Click
    /// rely on.
    /// </summary>
    protected void btnEditPre_Clicked(Object sender, EventArgs e)
    {
        lbMSG.Text = "";

        lbName.Text = "";

        lbReqType.Text = "";

        LinkButton lbtn;
        lbtn = (LinkButton)sender;

        String strKeyword;
        strKeyword = lbtn.CommandArgument;

        textNameH.Text = strKeyword;

        DataSet ds = LibEmailKeyWordsDA.GetItemInfo(strKeyword);
        // When no row is found the handler returns before the dialog is shown.
        if ((ds == null) || (ds.Tables.Count == 0) || (ds.Tables[0].Rows.Count == 0)) return;

        DataRow dr = ds.Tables[0].Rows[0];
        textName.Text = dr["sys_keyword"].ToString();

        if (dr["sys_casesensitive"].ToString() == "1") chkCaseSensitive.Checked = true; else chkCaseSensitive.Checked = false;
        textReqType.Text = dr["sys_requesttype_id"].ToString();
        // An empty stored class selects "def", the same mapping btnUpdate_Click reverses when
        // saving.
        if (dr["sys_requestclass_id"].ToString() == "")
        {
            ddReqClass.SelectedValue = "def";
        }
        else
        {
            ddReqClass.SelectedValue = dr["sys_requestclass_id"].ToString();
        }
        // An empty stored status selects "-1" ("No Change").
        if (dr["sys_request_status"].ToString() == "")
        {
            ddReqStatus.SelectedValue = "-1";//no change
        }
        else
        {
            ddReqStatus.SelectedValue = dr["sys_request_status"].ToString();
        }

        // textOP picks the branch in btnUpdate_Click; "Update" here sends the save to UpdateItem.
        textOP.Text = "Update";
        dialogInfo.Header.CaptionText = "Edit Email Keyword";
        dialogInfo.WindowState = DialogWindowState.Normal;
    }

    protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        if (textName.Text == "")
            lbName.Text = "Cannot be empty";
        else
            lbName.Text = "";
        // An empty keyword shows the error next to the name field and stops before anything is
        // saved.
        if (textName.Text == "") return;

        
        string strOP = textOP.Text;
        string strNameH = textNameH.Text;
        string strName = textName.Text;
        string strCaseSensitive = "0";
        if (chkCaseSensitive.Checked) strCaseSensitive = "1";
        // The system default class is stored empty, which the mail service reads as the default.
        string strReqClass = ddReqClass.SelectedValue == "def" ? "" : ddReqClass.SelectedValue;
        
        // Add rejects a keyword that already exists, showing the message and leaving the dialog
        // open.
        if (strOP == "Add")
        {
            if (LibEmailKeyWordsDA.CheckExist(textName.Text))
            {
                lbMSG.Text = "'" + textName.Text + "' already exists.";
                return;
            }

            LibEmailKeyWordsDA.InsertItem(textName.Text,  textReqType.Text, strReqClass, strCaseSensitive, ddReqStatus.SelectedValue);
        }
        else if (strOP == "Update")
        {
            //when user tries to edit the keyword name, makes sure there is no duplicate
            if (strNameH != textName.Text && LibEmailKeyWordsDA.CheckExist(textName.Text))
            {
                lbMSG.Text = "'" + textName.Text + "' already exists.";
                return;
            }

            // strNameH identifies the stored record and textName.Text is its new name, so a rename
            // and the other field changes are saved in one call.
            LibEmailKeyWordsDA.UpdateItem(strNameH, textName.Text, textReqType.Text, strReqClass, strCaseSensitive, ddReqStatus.SelectedValue);
        }
        
        // textNameH now holds the saved name, so a later delete or update refers to the renamed
        // keyword.
        textNameH.Text = strName;
        UpdatePage();
    }

    /// <summary>
    /// Hides all the edit dialogs and reloads the grid so it reflects the change just made.
    /// </summary>
    private void UpdatePage()
    {
        dialogInfo.WindowState = DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogRequestTypes.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {

        // Deletes the keyword held in textNameH, which is the last one opened for editing or
        // saved.
        string strKeyword = textNameH.Text;
        LibEmailKeyWordsDA.DeleteItem(strKeyword);
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;

        UpdatePage();
    }

    protected void btnSelRequestTypePre_Click(object sender, ImageClickEventArgs e)
    {
        // The request type tree is built on the first open and its first root is expanded.
        LoadClassTypesTree();

        if (treeRequestTypes.Nodes.Count > 0)
            treeRequestTypes.Nodes[0].ExpandChildren();
        dialogRequestTypes.WindowState = DialogWindowState.Normal;
    }

    protected void btnSelRequestType_Click(object sender, ImageClickEventArgs e)
    {
    }

    public void btnClearRequestTypePre_Click(object sender, ImageClickEventArgs e)
    {
        textReqType.Text = String.Empty;
    }

    private void LoadClassTypesTree()
    {
        // Returns when the tree already has nodes, so opening the dialog again does not add
        // duplicate roots.
        if (treeRequestTypes.Nodes.Count > 0) return;

        // The empty parent returns the top-level request types; the first column of each row is
        // the type's full path.
        DataSet ds = LibReqClassBR.GetRequestTypeNodes("");
        DataTreeNode item;
        foreach (DataRow row in ds.Tables[0].Rows)
        {
            item = new DataTreeNode();
            item.Text = row[0].ToString();
            treeRequestTypes.Nodes.Add(item);
            LoadSubTree(item.Text, item,false);
        }
    }


    /// <summary>
    /// Recursively adds the children of strParent under pNode. Each row holds a full path, and the
    /// node shows only the part after the parent and one separator character, so parent "Hardware"
    /// and child "Hardware/Printer" give a node "Printer".
    /// </summary>
    private void LoadSubTree(string strParent, DataTreeNode pNode, bool bClear)
    {
        DataSet ds = LibReqClassBR.GetRequestTypeNodes(strParent);
        DataTreeNode item;
        string strName;

        foreach (DataRow row in ds.Tables[0].Rows)
        {
            item = new DataTreeNode();
            strName = row[0].ToString();
            // Assumes each child path begins with the parent path plus one character; a shorter
            // path would make Substring throw.
            item.Text = strName.Substring(strParent.Length + 1);

            pNode.Nodes.Add(item);
            

            LoadSubTree(strName, item,bClear);
        }
    }

    protected void treeRequestTypes_SelectionChanged(object sender, Infragistics.Web.UI.NavigationControls.DataTreeSelectionEventArgs e)
    {
        
    }

    protected void treeRequestTypes_NodeClick(object sender, DataTreeNodeClickEventArgs e)
    {	
	    //-------------------------------------
        // get node's data
        //-------------------------------------
        // using the DataTreeNodeEventArgs that is passed in to the NodeClick event handler,
        // you have instant access to the node that was clicked
        DataTreeNode node = e.Node;

        // Rebuilds the full path by walking up the parents and joining their texts with "/", so
        // "Printer" under "Hardware" gives "Hardware/Printer". This reverses the trimming done in
        // LoadSubTree.
        string val = node.Text;
        DataTreeNode oLine = node.ParentNode;
        while (oLine != null)
        {
            val = oLine.Text + "/" + val;
            oLine = oLine.ParentNode;
        }
        textReqType.Text = val;        

        dialogRequestTypes.WindowState = DialogWindowState.Hidden;	
    }

    /*get request class name from frm ddlist*/
    public string GetReqClassNameFrm(object objReqClassId)
    {
        // Turns an empty or "def" class id into "System Default: " plus the default class
        // description, or the default id when no description is found. Any other value is returned
        // trimmed and unchanged.
        string strId = objReqClassId.ToString().Trim();
        if (strId == "" || strId == "def")
        {
            DataSet dsReqClass = LibReqClassDA.GetReqClass(Application["appdefaultreqclass"].ToString());
            if (dsReqClass != null && dsReqClass.Tables.Count > 0 && dsReqClass.Tables[0].Rows.Count > 0)
            {
                strId = "System Default: " + dsReqClass.Tables[0].Rows[0]["sys_requestclass_desc"];
            }
            else
            {
                strId = "System Default: " + Application["appdefaultreqclass"];
            }
        }

        return strId;
    }

    public string GetCaseSensitive(object obj)
    {
        // "1" shows as "Yes"; every other value, an empty one included, shows as "No".
        if (obj.ToString() == "1")
            return "Yes";
        else
            return "No";
    }
}
