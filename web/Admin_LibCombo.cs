/*
 * Admin page for maintaining named list items and the sub items under each one, all through
 * LibComboDA. The main grid is rebound on every request. While the sub-item dialog is visible, its
 * grid is also rebuilt for the parent name held in textNameH. That hidden text box is the state
 * the handlers share: btnEditPre_Clicked and btnUpdate_Click set it, and the sub-item add and
 * delete and the item delete read it. The Default column of the sub-item grid is built at runtime
 * with CheckTemplate, whose checkboxes write the default flag as soon as they change.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.JQControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.NavigationControls;

public partial class Admin_LibCombo : System.Web.UI.Page
{
    /// <summary>
    /// Holds whichever data set loaded last; when UpdateSubList runs after UpdateList, it replaces
    /// the main list's data set here.
    /// </summary>
    public DataSet ds;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        UpdateList();
        // Rebuilding the sub-list on postback while the dialog is open recreates the runtime
        // checkbox controls, so their CheckedChanged events can be raised on that request.
        if (dialogSubItem.WindowState != Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden)
        {
            UpdateSubList(textNameH.Text);
        }
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        this.dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
        this.dgSubItem.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, Application);
    }

    private void InitMyCtrl()
    {
        // Every dialog starts hidden on the first load; the handlers below show or hide them.
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogInfo.Header.CaptionText = "Edit List Items";
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogHidden.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogSubInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogSubItem.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        LayUtil.SetFont(this.form1, Application);
    }

    private void UpdateList()
    {
        dg.ClearDataSource();
        ds = LibComboDA.GetItemList();

        // When there is no data set or it has no tables, the grid stays cleared and unbound.
        if (ds == null || ds.Tables.Count <= 0)
            return;

        dg.DataSource = ds;

        dg.DataBind();
    }

    private void UpdateSubList(string strItemName)
    {
        ds = LibComboDA.GetSubItemList(strItemName);

        // This check runs before the sub grid is cleared, so on a missing data set the grid keeps
        // its previous binding.
        if (ds == null || ds.Tables.Count <= 0)
            return;

        // The Default column is added only when the grid lacks it. Its template is replaced on
        // every call with one bound to the current parent name, so checkbox changes update that
        // parent.
        TemplateDataField e = (TemplateDataField)dgSubItem.Columns["subDefault"];
        if (e == null)
        {
            TemplateDataField tf = new TemplateDataField();
            tf.Key = "subDefault";
            tf.Header.Text = "Default";
            dgSubItem.Columns.Add(tf);
        }
        e = (TemplateDataField)dgSubItem.Columns["subDefault"];
        e.ItemTemplate = new CheckTemplate(strItemName);

        dgSubItem.ClearDataSource();
        dgSubItem.DataSource = ds;

        dgSubItem.DataBind();
    }

    protected void btnEditPre_Clicked(object sender, EventArgs e)
    {
        LinkButton btn = (LinkButton)sender;
        // The link's CommandArgument carries the item name, which becomes the parent for the
        // sub-item dialog.
        string strName = btn.CommandArgument;

        textNameH.Text = strName;

        UpdateSubList(strName);

        dialogSubItem.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }

    protected void btnAddSub_Click(object sender, ImageClickEventArgs e)
    {
        // The duplicate check is scoped to the current parent. On a duplicate, the encoded message
        // is shown and the add dialog stays open.
        if (LibComboDA.CheckSubItemExist(textSubName.Text, textNameH.Text))
        {
            lbSubMSG.Text = "'" + HttpUtility.HtmlEncode(textSubName.Text) + "' already exists.";
            return;
        }

        LibComboDA.InsertSubItem(textSubName.Text, textNameH.Text);
        dialogSubInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateSubPage();
    }

    protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
    {
        // An empty name stops the handler before textOP is read, so nothing is written.
        if (textName.Text == "")
        {
            lbMSG.Text = "Status cannot be empty";
            return;
        }

        string strOp = textOP.Text;
        string strOldItemName = textNameH.Text;
        string strItemName = textName.Text;

        if (strOp == "Add")
        {
            // Add inserts only after confirming the name is not already a list item.
            if (LibComboDA.CheckItemExist(strItemName))
            {
                lbMSG.Text = "'" + HttpUtility.HtmlEncode(strItemName) + "' already exists.";
                return;
            }
            LibComboDA.InsertItem(strItemName);
        }
        else if (strOp == "Update")
        {
        }
        // The name just entered becomes the remembered parent, whichever operation ran.
        textNameH.Text = strItemName;

        UpdatePage();
    }

    private void UpdateSubPage()
    {
        UpdateSubList(textNameH.Text);
    }

    private void UpdatePage()
    {
        // Hides the edit and delete-confirm dialogs and rebinds the main grid, which drops any
        // dialog messages tied to them.
        dialogInfo.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        UpdateList();
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        string strItemName = textNameH.Text;
        // Deletes the item whose name textNameH remembers, then closes the confirm dialog.
        LibComboDA.DeleteItem(strItemName);
        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdatePage();
    }

    protected void btnDelSub_Clicked(object sender, ImageClickEventArgs e)
    {
        System.Web.UI.WebControls.ImageButton btn = (System.Web.UI.WebControls.ImageButton)sender;
        string strID = btn.CommandArgument;
        // CommandArgument must hold the numeric sub-item id; int.Parse throws on any other text.
        LibComboDA.DeleteSubItem(int.Parse(strID));

        UpdateSubList(textNameH.Text);
    }

    protected bool GetItemDefalut(object isDefault)
    {
        string Result = string.Empty;
        // True only for the exact text "Default"; any other value, including an empty one, gives
        // false.
        if (isDefault.ToString() == "Default")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    #region CheckTemplate

    /// <summary>
    /// Implements the template that is instantiated at runtime for check column
    /// </summary>
    private class CheckTemplate : ITemplate
    {
        /// <summary>
        /// Parent list name fixed when the template is created, used by every checkbox this
        /// instance builds.
        /// </summary>
        string strListParent;

        public CheckTemplate(string str)
        {
            strListParent = str;
        }

        public void InstantiateIn(Control container)
        {
            //add the checkboxes
            string strDisplay = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["isdefault"].ToString();
            string strListItem = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["listitem"].ToString();

            CheckBox chk = new CheckBox();
            if (strDisplay == "Default")
            {
                chk.Checked = true;
            }
            else
            {
                chk.Checked = false;
            }
            // The row's listitem_id makes each checkbox ID unique within the grid.
            chk.ID = "strListParent_" + ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["listitem_id"].ToString();
            // AutoPostBack sends each tick straight to the server, where the handler below writes
            // the flag without any save button.
            chk.AutoPostBack = true;
            chk.Attributes.Add("listitem", strListItem);
            chk.CheckedChanged += new EventHandler(this.chkDefault_CheckedChanged);
            container.Controls.Add(chk);
        }

        protected void chkDefault_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            string strListItem = checkBox.Attributes["listitem"].ToString();

            // Ticking makes two calls in order: first with an empty item name and an empty flag
            // for this parent, then with "Default" for this item. The second call runs last, so
            // the first cannot overwrite the new default. Unticking blanks only this item's flag.
            if (checkBox.Checked == true)
            {
                LibComboDA.UpdateCheckStatus("", strListParent, "");
                LibComboDA.UpdateCheckStatus(strListItem, strListParent, "Default");
            }
            else
            {
                LibComboDA.UpdateCheckStatus(strListItem, strListParent, "");
            }
        }
    }

    #endregion CheckTemplate
}
