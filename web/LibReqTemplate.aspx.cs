/*
 * Lets an administrator list request templates, rename or delete them, and pick a request class.
 * The first request fills the class dropdown and the labels from the apprequestterm setting, and
 * every request rebinds the template grid. The edit button stores the template's key in textNameH,
 * and rename and delete read it back from there.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security; 
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Configuration; 
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;

public partial class LibReqTemplate : System.Web.UI.Page
{
    public DataSet ds;
    /// <summary>
    /// Set only in InitMyCtrl; page fields start fresh on each request, so on postbacks nReqCnt
    /// stays 0 and strDefReqClass stays empty.
    /// </summary>
    public int nReqCnt = 0;
    public string strDefReqClass = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);        

        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        UpdateList();
    }

    private void InitMyCtrl()
    {
        lbReqClass.Text = Application["apprequestterm"] + " Class";
        lbTTL.Text = "Manage " + Application["apprequestterm"] + " Templates";

        dialogSelReqClass.Header.CaptionText = "Select " + Application["apprequestterm"] + " Class";

        DataSet ds = LibReqClassBR.GetReqClassList();
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            Infragistics.Web.UI.ListControls.DropDownItem oI;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                oI = new Infragistics.Web.UI.ListControls.DropDownItem(dr["sys_requestclass_desc"].ToString(), dr["sys_requestclass_id"].ToString());
                ddReqClass.Items.Add(oI);
            }

            nReqCnt = ds.Tables[0].Rows.Count;
            // A default class is recorded only when exactly one class exists.
            if (nReqCnt == 1)
            {
                strDefReqClass = ds.Tables[0].Rows[0]["sys_requestclass_id"].ToString();
            }
        }

        (dg.Columns[1].Header as FieldCaption).Text = Application["apprequestterm"] + " Class";

        // Selects the first of the classes added above.
        ddReqClass.SelectedItemIndex = 0;

        dialogInfo.WindowState = DialogWindowState.Hidden;
        // btnEdit replaces this caption before the dialog is shown.
        dialogInfo.Header.CaptionText = "Edit Impact";
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogHidden.WindowState = DialogWindowState.Hidden;
        dialogSelReqClass.WindowState = DialogWindowState.Hidden;

        LayUtil.SetFont(this.form1, Application);
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        this.dg.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }
    void dg_InitializeRow(Object sender, RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, Application);
    }

    private void UpdateList()
    {
        dg.ClearDataSource();
        ds = LibReqTemplateDA.GetTemplateList();
        // ClearDataSource has already run, so a null or table-less result leaves the grid unbound
        // without an error.
        if (ds == null || ds.Tables.Count <= 0)
            return;

        dg.DataSource = ds;
        dg.DataBind();
    }

    protected void btnEdit_Click(object sender, ImageClickEventArgs e)
    {
        lbMSG.Text = "";

        ImageButton btnSender = (ImageButton)sender;
        string id = btnSender.CommandArgument;
        // The CommandArgument is both the lookup key here and the old name that btnUpdate later
        // passes to UpdateName.
        textNameH.Text = id;

        DataSet ds = LibReqTemplateDA.GetTemplateInfoById(id);
        // An unknown id leaves the dialog closed and the form unchanged.
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            return;

        DataRow dr = ds.Tables[0].Rows[0];

        textName.Text = dr["sys_requesttemplate"].ToString();
        textOP.Text = "Update";
        dialogInfo.Header.CaptionText = "Edit Template";
        dialogInfo.WindowState = DialogWindowState.Normal;

        // Puts the cursor in the name box when the dialog opens.
        textName.Focus();
    }

    protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        if (textName.Text == "")
        {
            lbMSG.Text = "Template Name cannot be empty";
        }
        else if (!LayUtil.IsValidName(textName.Text))
        {
            lbMSG.Text = "Name can only consist of Characters and Numbers.";
        }
        else
        {
            string oldname = textNameH.Text;
            string newname = textName.Text;

            LibReqTemplateDA.UpdateName(oldname, textName.Text);
            // The hidden box now holds the new name, so a following rename or delete targets the
            // renamed template.
            textNameH.Text = newname;

            dialogInfo.WindowState = DialogWindowState.Hidden;
            UpdateList();
        }
    }
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        string id = textNameH.Text;
        // Uses the key last stored in textNameH by btnEdit or btnUpdate.
        LibReqTemplateDA.DeleteTemplate(id);
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }

    public string GetUrl(object objReqId, object objReqClass)
    {
        // Example: GetUrl(12, 3) returns "LibReqTemplateInfo.aspx?reqclass=3&sys_request_id=12".
        return "LibReqTemplateInfo.aspx?reqclass=" + objReqClass.ToString() + "&sys_request_id=" + objReqId.ToString();
    }
}
