/*
 * Admin page that lists cost items in a grid and adds, edits or deletes them through dialogs.
 * Page_Load checks the admin login, sets captions and hides the dialogs on the first request, and
 * rebinds the grid from CostDA on every request. btnEditPre_Clicked fills the dialog and stores
 * the original name in textNameH and the mode in textOP. btnUpdate_Click and btnDel_Click read
 * those fields on a later postback, write through CostDA, then hide the dialogs and rebind.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class CostItem :  System.Web.UI.Page  
{
    public DataSet ds;
    protected void Page_Load(object sender, System.EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            InitMyCtrl();
        }

        // This runs on postbacks too, so the grid is bound before the click handlers fire.
        // Handlers that change data rebind it again through UpdatePage.
        UpdateList();
    }

    private void InitMyCtrl()
    {
        lbTTL.Text = "Manage Cost Items";
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogInfo.Header.CaptionText = "Edit Cost Item";
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        LayUtil.SetFont(this.form1, Application);
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // The handler is attached in OnInit so it is in place before the DataBind in UpdateList
        // raises this event for each bound row.
        this.dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, Application);
    }

    private void UpdateList()
    {
        this.dg.ClearDataSource();

        ds = CostDA.GetCostItemsList();

        // When no result tables come back, the grid stays cleared.
        if (ds == null || ds.Tables.Count <= 0) return;

        this.dg.DataSource = ds;
        this.dg.DataBind();
    }

    protected void btnEditPre_Clicked(object sender, System.EventArgs e)
    {
        lbMSG.Text = "";
        LinkButton linkButton = (LinkButton)sender;
        string oldname = linkButton.CommandArgument;
        // The name as loaded is kept apart from the editable textName, so an update or delete can
        // still find the record after the name is edited.
        textNameH.Text = oldname;

        DataSet dsAdt = CostDA.GetCostItemByName(oldname);

        if (dsAdt == null || dsAdt.Tables.Count == 0 || dsAdt.Tables[0].Rows.Count == 0) return;

        DataRow dr = dsAdt.Tables[0].Rows[0];

        textName.Text = dr["sys_costitem"].ToString();
        textDesc.Text = dr["sys_costitem_description"].ToString();
        textVal.Text = dr["sys_costitem_value"].ToString();

        textOP.Text = "Update";
        dialogInfo.Header.CaptionText = "Edit Cost Item";
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        textName.Focus();
    }

    protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        // A rejected value returns before UpdatePage, so nothing is written and the dialogs are
        // not hidden.
        if (!LayUtil.IsNumeric(textVal.Text))
        {
            lbMSG.Text = "Cost Item Value can only be decimal.";
            return;
        }

        string op = textOP.Text;
        string oldname = textNameH.Text;

        if (op == "Add")
        {
            if (CostDA.CheckCostItemExist(textName.Text))
            {
                lbMSG.Text = "'" + textName.Text + "' already exists.";
                return;
            }

            CostDA.InsCostItem(textName.Text, textDesc.Text, textVal.Text);
        }
        else if (op == "Update")
        {
            // A rename to a name that is already in use is refused, while keeping the same name
            // skips the check. For example, old "A" saved as "A" passes, but old "A" renamed to an
            // existing "B" shows the message.
            if (oldname != textName.Text && CostDA.CheckCostItemExist(textName.Text))
            {
                lbMSG.Text = "'" + textName.Text + "' already exists.";
                return;
            }

            CostDA.UpdCostItem(oldname, textName.Text, textDesc.Text, textVal.Text);
        }

        UpdatePage();
    }

    private void UpdatePage()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateList();
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        string oldname = textNameH.Text;

        CostDA.DelCostItem(oldname);

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        UpdatePage();
    }
}
