/*
 * Admin page that manages named pick lists and their sub-items: a main grid lists the items, and a
 * dialog shows the sub-items of the chosen item, with a checkbox column marking the default.
 * Page_Load rebinds the main grid on every request. While the sub-item dialog is open, it also
 * rebinds the sub-item grid for the item name kept in textNameH, before any postback event handler
 * runs. textNameH is the shared state: btnEditPre_Clicked and btnUpdate_Click set it, and the add,
 * delete and default-change handlers read it. All reads and writes go through LibComboDA.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using Infragistics.Web.UI.GridControls;

public partial class Admin_LibCombo : System.Web.UI.Page
{
    /// <summary>
    /// Holds whichever DataSet was bound last; UpdateList and UpdateSubList both overwrite it, so
    /// after a sub-list refresh it no longer holds the main list.
    /// </summary>
    public DataSet ds;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The admin login check is made ahead of any binding, on first load and postbacks alike.
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        UpdateList();
        // The Default checkboxes are created in code by CheckTemplate and are not restored from
        // view state, so they are rebuilt here whenever the dialog is showing; their
        // CheckedChanged events can only fire once the controls exist again.
        if(dialogSubItem.WindowState != Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden)
            UpdateSubList(textNameH.Text);
    }


    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Both grids share one row handler, which reapplies the font settings to the whole form
        // for each row bound.
        this.dg.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
        this.dgSubItem.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }
    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }

    private void InitMyCtrl()
    {
        // Every dialog starts hidden on first load; the sub-item dialog's state then decides in
        // Page_Load whether the sub-list is rebound.
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogInfo.Header.CaptionText = "Edit List Items";
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogSubInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogSubItem.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        // Cleared before the fetch so that a null or table-less result leaves the grid empty
        // rather than showing the previous rows.
        dg.ClearDataSource();
        ds = LibComboDA.GetItemList();
        if ((ds == null) || (ds.Tables.Count <= 0))
            return;

        dg.DataSource = ds;
        dg.DataBind();
    }

    private void UpdateSubList(string strItemName)
    {
        ds = LibComboDA.GetSubItemList(strItemName);

        if ((ds == null) || (ds.Tables.Count <= 0))
            return;

        TemplateDataField tf1 = (TemplateDataField)dgSubItem.Columns["subDefault"];
        // The Default column is added only on the first call; later calls find it by key and skip
        // the add.
        if (tf1 == null)
        {
        
        TemplateDataField tf = new TemplateDataField();
        tf.Key = "subDefault";
        tf.Header.Text = "Default";
        dgSubItem.Columns.Add(tf);
        }

        tf1 = (TemplateDataField)dgSubItem.Columns["subDefault"];
        // The template is replaced on every call so the checkboxes carry the current item name,
        // which their change handler uses as the parent list.
        tf1.ItemTemplate = new CheckTemplate(strItemName);

        dgSubItem.ClearDataSource();
        dgSubItem.DataSource = ds;
        dgSubItem.DataBind();
    }

    protected void btnEditPre_Clicked(Object sender, EventArgs e)
    {
        LinkButton btnEdit = (LinkButton)sender;
        // CommandArgument carries the clicked row's item name; storing it in textNameH keeps it
        // across postbacks for the sub-item handlers.
        String strItemName = btnEdit.CommandArgument;

        textNameH.Text = strItemName;

        UpdateSubList(strItemName);
        dialogSubItem.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    protected void btnAddSub_Click(object sender, ImageClickEventArgs e)
    {
        // The sub-item name is checked together with the parent name in textNameH; on a match the
        // add dialog stays open with the message in lbSubMSG.
        if (LibComboDA.CheckSubItemExist(textSubName.Text, textNameH.Text))
        {
            //MessageBox duplicate
            lbSubMSG.Text = "'" + textSubName.Text + "' already exists.";
            return;
        }
        LibComboDA.InsertSubItem(textSubName.Text, textNameH.Text);

        dialogSubInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateSubPage();
    }

    protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        // Empty names are rejected before any database call.
        if (textName.Text == "")
        {
            lbMSG.Text = "Status cannot be empty";
            return;
        }

        String strOP = textOP.Text;
        String strItemName = textName.Text;

        // Only the Add operation writes to the database; any other textOP value goes straight to
        // recording the name and refreshing.
        if (strOP == "Add")
        {
            if (LibComboDA.CheckItemExist(strItemName))
            {
                //MessageBox duplicate
                lbMSG.Text = "'" + strItemName + "' already exists.";
                return;
            }
            LibComboDA.InsertItem(strItemName);
        }

        textNameH.Text = strItemName;
        UpdatePage();
    }

    private void UpdateSubPage()
    {
        UpdateSubList(textNameH.Text);
    }

    private void UpdatePage()
    {
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateList();
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        // The item to delete is the one last recorded in textNameH, not a value taken from the
        // button.
        string strItemName = textNameH.Text;
        LibComboDA.DeleteItem(strItemName);
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdatePage();
    }

    protected void btnDelSub_Clicked(Object sender, ImageClickEventArgs e)
    {
        ImageButton btnDel = (ImageButton)sender;
        String id_str = btnDel.CommandArgument;

        // CommandArgument must hold a numeric sub-item id; Int32.Parse throws on anything else.
        LibComboDA.DeleteSubItem(Int32.Parse(id_str));
        UpdateSubList(textNameH.Text);
    }

    protected Boolean GetItemDefalut(object isDefault)
    {
        // Only the exact text "Default" gives true; any other value gives false.
        if (isDefault.ToString() == "Default")
            return true;
        return false;
    }
    /// <summary>
    /// Builds one AutoPostBack checkbox per sub-item row, checked when the row's isdefault is
    /// "Default"; the parent name given to the constructor is what the change handler writes
    /// against.
    /// </summary>
    private class CheckTemplate : ITemplate
    {
        string strListParent;
        public CheckTemplate(String str)
        {
            strListParent = str;
        }

        public void InstantiateIn(Control container)
        {
            string strDefault = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["isdefault"].ToString();
            string strLitItem = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["listitem"].ToString();

            CheckBox chk = new CheckBox();
            if (strDefault == "Default")
            {
                chk.Checked = true;
            }
            else
                chk.Checked = false;
            // Appending the row's listitem_id gives each checkbox in the grid its own ID.
            chk.ID = "strListParent_" + ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["listitem_id"].ToString();
            chk.AutoPostBack = true;
            // The sub-item's name is carried in an attribute so the change handler knows which row
            // was toggled.
            chk.Attributes.Add("listitem", strLitItem);

            chk.CheckedChanged += new EventHandler(chkDefault_CheckedChanged);

            container.Controls.Add(chk);
        }

        protected void chkDefault_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chkDef = (CheckBox)sender;
            String strListItem = chkDef.Attributes["listitem"].ToString();

            if (chkDef.Checked == true)
            {// If this is being checked then set the others to unchecked
                // The two calls run in this order so the clearing call cannot undo the new
                // default.
                LibComboDA.UpdateCheckStatus("", strListParent, "");
                LibComboDA.UpdateCheckStatus(strListItem, strListParent, "Default");
            }
            else
            {
                // Unchecking clears only this sub-item, so the list can be left with no default.
                LibComboDA.UpdateCheckStatus(strListItem, strListParent, "");
            }
        }
    }
}
