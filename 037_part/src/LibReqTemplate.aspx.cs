/*
 * Admin page that lists request templates in a grid and lets an administrator rename or delete
 * them through dialog windows. Page_Load checks the admin login. On the first load it fills the
 * labels and the class drop-down and hides the dialogs, and on every request it rebinds the grid.
 * The hidden textNameH field carries the template name chosen in btnEdit_Click into the later
 * update or delete handlers, so those depend on it being set first. GetUrl builds the links from
 * grid rows to the detail page.
 */
using System;
using System.Data;

public partial class LibReqTemplate : System.Web.UI.Page
{
    public DataSet ds;
    /// <summary>
    /// Set only when exactly one class exists; otherwise it stays empty.
    /// </summary>
    public string strDefReqClass = "";
    /// <summary>
    /// Filled only on the first load; a new page instance is built for each request, so on
    /// postbacks it stays 0.
    /// </summary>
    public int nReqCnt;
    
	protected void Page_Load(object sender, System.EventArgs e)
	{
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        // Runs on postbacks too, before the click handlers; handlers that change data call it
        // again so the grid shows their change.
        UpdateList();
	}
    
    void InitMyCtrl()
    {
        lbReqClass.Text = Application["apprequestterm"] + " Class";
        lbTTL.Text = "Manage " + Application["apprequestterm"] + " Templates";
        dialogSelReqClass.Header.CaptionText = "Select " + Application["apprequestterm"] + " Class";
        DataSet dsClass = LibReqClassBR.GetReqClassList();
        if (dsClass != null && dsClass.Tables.Count > 0 && dsClass.Tables[0].Rows.Count > 0)
        {
            Infragistics.Web.UI.ListControls.DropDownItem ddItem;
            foreach (DataRow r in dsClass.Tables[0].Rows)
            {
                ddItem = new Infragistics.Web.UI.ListControls.DropDownItem(r["sys_requestclass_desc"].ToString(), r["sys_requestclass_id"].ToString());
                ddReqClass.Items.Add(ddItem);
            }
            nReqCnt = dsClass.Tables[0].Rows.Count;
            // With a single class row, its id becomes the default class; with two or more, no
            // default is set.
            if (nReqCnt == 1)
            {
                strDefReqClass = dsClass.Tables[0].Rows[0]["sys_requestclass_id"].ToString();
            }
        }
        dg.Columns[1].Header.Text = Application["apprequestterm"] + " Class";
        ddReqClass.SelectedItemIndex = 0;
        
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogInfo.Header.CaptionText = "Edit Impact";
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogSelReqClass.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        LayUtil.SetFont(this.form1, Application);
    }
    
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Attached in OnInit so the handler is registered on every request before the grid binds
        // rows.
        dg.InitializeRow+=new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }

    void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, Application);
    }


    void UpdateList()
    {
        dg.ClearDataSource();
        ds = LibReqTemplateDA.GetTemplateList();
        // When the data access returns null or no tables, the grid is left cleared and empty.
        if (ds == null || ds.Tables.Count <= 0) return;
        dg.DataSource = ds;
        dg.DataBind();
    }

    protected void btnEdit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        lbMSG.Text = "";
        System.Web.UI.WebControls.ImageButton btn = (System.Web.UI.WebControls.ImageButton)sender;

        string reqname = btn.CommandArgument;
        // Keeps the original name so btnUpdate_Click can find the template after the user edits
        // textName.
        textNameH.Text = reqname;
        DataSet ds = LibReqTemplateDA.GetTemplateInfoById(reqname);
        // With no matching row the method returns and the edit dialog stays hidden.
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return;
        DataRow r = ds.Tables[0].Rows[0];

        textName.Text = r["sys_requesttemplate"].ToString();
        textOP.Text = "Update";
        dialogInfo.Header.CaptionText = "Edit Template";
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        textName.Focus();
    }


    //btnUpdate_Click
    protected void btnUpdate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (textName.Text == "")
        {
            lbMSG.Text = "Template Name cannot be empty";
            return;
        }

        if (!LayUtil.IsValidName(textName.Text))
        {
            lbMSG.Text = "Name can only consist of Characters and Numbers.";
            return;
        }
        string strOriName = textNameH.Text;
        string strReqName = textName.Text;
        LibReqTemplateDA.UpdateName(strOriName, textName.Text);
        // The hidden name follows the rename, so a later update or delete targets the renamed
        // template.
        textNameH.Text = strReqName;
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateList();
    }
    
    protected void btnDel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // Deletes whichever template name was last stored in textNameH by an edit or rename.
        string strReasonName = textNameH.Text;
        LibReqTemplateDA.DeleteTemplate(strReasonName);
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateList();
    }
    
    public string GetUrl(object objReqId, object objReqClass)
    {
        // For example, GetUrl(5, 2) gives LibReqTemplateInfo.aspx?reqclass=2&sys_request_id=5.
        return "LibReqTemplateInfo.aspx?reqclass=" + objReqClass.ToString() + "&sys_request_id=" + objReqId.ToString();
    }
}
