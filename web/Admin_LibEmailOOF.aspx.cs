/*
 * Lets an administrator list, add, edit and delete out-of-office message texts, each with a
 * case-sensitivity flag, through a grid and dialogs. Page_Load checks the admin login and rebinds
 * the grid from MailDA on every request, after setting up the dialogs on the first load. The edit
 * link fills the dialog and the hidden id box and sets the operation to "Update". The save and
 * delete handlers read those boxes on the next postback, write through MailDA, hide their dialog
 * and rebind the grid.
 */
using System;

using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;


public partial class LibEmailOOF
    : System.Web.UI.Page
{
    public DataTable dt;
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        // Called after InitMyCtrl and on postbacks too, so the grid is bound before any click
        // handler runs.
        UpdateList();
    }


    private void InitMyCtrl()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogInfo.Header.CaptionText = "Edit Message";

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        LayUtil.SetFont(this.form1, Application);
    }
    

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }


    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, Application);
    }

    private void UpdateList()
    {
        dg.ClearDataSource();
        dt = MailDA.GetOOFMessage();
        // When no table comes back, the grid stays empty because its data source was already
        // cleared above.
        if (dt == null)
            return;      
        dg.DataSource = dt;
        dg.DataBind();
    }


    protected void btnEditPre_Clicked(object sender, EventArgs e)
    {
        lbMSG.Text = "";

        LinkButton btn = (LinkButton)sender;
        string id = btn.CommandArgument;
        // The hidden box keeps the message id for btnUpdate_Click and btnDel_Click on the next
        // postback.
        tbIdH.Text = id;

        DataTable dt = MailDA.GetOOFMessageById(id);
        if(dt==null)return;

        DataRow dr = dt.Rows[0];
        textName.Text = dr["sys_oofmsg_text"].ToString();
        // The case flag is stored as "1" for case-sensitive; any other value leaves the box
        // unchecked.
        if (dr["sys_casesensitive"].ToString() == "1")
        {
            chkCaseSensitive.Checked = true;
        }
        else
        {
            chkCaseSensitive.Checked = false;
        }

        textOP.Text = "Update";
        dialogInfo.Header.CaptionText = "Edit Message";
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        textName.Focus();
    }


    protected void btnUpdate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (textName.Text == "")
        {
            lbMSG.Text = "Message cannot be empty";
            return;
        }

        string OP = textOP.Text;

        string id = tbIdH.Text;
        string name = textName.Text;
        string sensitive = "0";
        if (chkCaseSensitive.Checked)
        {
            sensitive = "1";
        }
        // The hidden operation box picks insert or update; if it holds neither "Add" nor "Update",
        // nothing is written but the dialog still closes.
        if (OP == "Add")
        {
            MailDA.InsertOOFMessage(textName.Text,sensitive);
        }
        else if (OP == "Update")
        {
            MailDA.UpdOOFMessage(id,textName.Text, sensitive);
        }
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateList();
    }


    protected void btnDel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        string id = tbIdH.Text;
        // Deletes straight away with no dependency check, unlike the status page.
        MailDA.DelOOFMessage(id);
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateList();
    }

    /// <summary>
    /// Shows the stored flag in the grid: "1" becomes "Yes" and any other value "No".
    /// </summary>
    public string GetCaseSensitive(object obj)
    {
        if (obj.ToString() == "1")
        {
            return "Yes";
        }
        else
            return "No";
    }
}
