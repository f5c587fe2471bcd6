/*
 * Admin page that lists out-of-office messages in a grid and lets the user edit or delete them
 * through dialogs. Page_Load checks the admin login, hides the dialogs on the first load, and
 * rebinds the grid from MailDA on every request. The edit handler fills the dialog and stores the
 * row id in tbIdH, which the save and delete handlers later read.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;

public partial class LibEmailOOF : System.Web.UI.Page
{
    /// <summary>
    /// Set by UpdateList; null when MailDA returns no table, in which case the grid stays cleared.
    /// </summary>
    public System.Data.DataTable dt;
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        // The grid is rebound even on postbacks, and the save and delete handlers rebind it again
        // after changing data.
        UpdateList();
    }
    private void InitMyCtrl()
    {

        // Each dialog starts hidden, and the handlers show one by setting its WindowState to
        // Normal.
        dialogInfo.WindowState = DialogWindowState.Hidden;
        dialogInfo.Header.CaptionText = "Edit Message";
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogHidden.WindowState = DialogWindowState.Hidden;
        LayUtil.SetFont(form1, Application);
    }
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        this.dg.InitializeRow +=
            new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }
    private void UpdateList()
    {
        dg.ClearDataSource();
        dt = MailDA.GetOOFMessage();
        if (dt == null) { return; }
        dg.DataSource = dt;
        dg.DataBind();
    }
    protected void btnEditPre_Clicked(object sender, EventArgs e)
    {
        lbMSG.Text = "";
        LinkButton btn = (LinkButton)sender;
        // The id is kept in tbIdH so that the later save or delete postback knows which message to
        // act on.
        string id = btn.CommandArgument;
        this.tbIdH.Text = id;
        DataTable dt = MailDA.GetOOFMessageById(id);
        if (dt == null) { return; }
        // Only the first row returned for the id is read.
        DataRow dr = dt.Rows[0];
        textName.Text = dr["sys_oofmsg_text"].ToString();
        if (dr["sys_casesensitive"].ToString() == "1")
        {
            chkCaseSensitive.Checked = true;
        }
        else
        {
            chkCaseSensitive.Checked = false;
        }
        this.textOP.Text = "Update";
        dialogInfo.Header.CaptionText = "Edit Message";
        dialogInfo.WindowState = DialogWindowState.Normal;
        textName.Focus();
    }
    protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        if (textName.Text == "")
        {
            lbMSG.Text = "Message cannot be empty";
            return;
        }
        // textOP picks the action: "Add" inserts, "Update" updates by tbIdH. Any other value saves
        // nothing but still closes the dialog.
        string op = textOP.Text;
        string id = tbIdH.Text;
        string name = textName.Text;
        string casesensi = "0";
        if (chkCaseSensitive.Checked) { casesensi = "1"; }
        if (op == "Add")
        {
            MailDA.InsertOOFMessage(textName.Text, casesensi);
        }
        else if (op == "Update")
        {
            MailDA.UpdOOFMessage(id, textName.Text, casesensi);
        }
        dialogInfo.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        string id = tbIdH.Text;
        MailDA.DelOOFMessage(id);
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }
    /// <summary>
    /// Maps the stored flag for display, so "1" gives "Yes" and "0" or any other value gives "No".
    /// </summary>
    public String GetCaseSensitive(object obj)
    {
        if (obj.ToString() == "1") { return "Yes"; }
        else { return "No"; }
    }
}
