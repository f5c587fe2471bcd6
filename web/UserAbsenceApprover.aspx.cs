/*
 * Admin page that shows every enabled user with a checkbox marking whether that user is an absence
 * approver; ticking or clearing a box writes the flag straight to the database. UpdateList runs on
 * every request. It rebuilds htUserApprover from the sys_isapprover column, recreates the checkbox
 * column, reapplies the sort saved in Session and binds the grid. The nested CheckTemplate reads
 * htUserApprover while rows bind and calls back into UpdateList after each change.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.LayoutControls;
using TemplateContainer = Infragistics.Web.UI.TemplateContainer;

public partial class UserAbsenceApprover : System.Web.UI.Page
{
    /// <summary>
    /// Usernames whose sys_isapprover is "1", each mapped to "true"; rebuilt by UpdateList and
    /// consulted by CheckTemplate while rows bind.
    /// </summary>
    private Hashtable htUserApprover;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            InitMyCtrl();
        }

        dgUserList.ClearDataSource();

        // Event handlers are not kept between requests, so the sort handler is attached again on
        // every load.
        dgUserList.Behaviors.Sorting.ColumnSorted += dgsortUserList_ColSorted;

        UpdateList();
    }
    /// <summary>
    /// Saves the first sorted column's key and direction in Session so UpdateList can restore that
    /// sort after later rebinds.
    /// </summary>
    protected void dgsortUserList_ColSorted(object sender, SortingEventArgs e)
    {
        Session["SelUserSortField"] = ((ControlDataField)e.SortedColumns[0].Column).Key;
        Session["SelUserSortDir"] = e.SortedColumns[0].SortDirection;
    }
    private void InitMyCtrl()
    {
        dgUserList.Columns[0].Header.Text = Application["appuserterm"].ToString();

        lbTTL.Text = "Manage " + Application["appuserterm"] + " Absence Approver";

        LayUtil.SetFont(this.form1, Application);
    }

    #region Database Binding
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        dgUserList.InitializeRow += dg_InitializeRow;
    }

    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, Application);
    }

    private void UpdateList()
    {
        // A new table on every call, so checkbox states always come from the freshly loaded list
        // rather than from earlier edits.
        htUserApprover = new Hashtable();
        DataSet ds = UserDA.GetEnableUserList();

        if (ds != null)
        {
            if (ds.Tables.Count > 0)
            {//get current absence approvers
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    if (dr["sys_isapprover"].ToString() == "1")
                    {
                        htUserApprover[dr["sys_username"].ToString()] = "true";
                    }
                }
            }
        }

        CreateColumns();

        // Sorted field
        if (Session["SelUserSortField"] != null && Session["SelUserSortDir"] != null)
        {
            // The saved sort is applied only when its key is not empty and names an existing
            // column; it then replaces any sort already on the grid.
            string strSortField = Session["SelUserSortField"].ToString();
            Infragistics.Web.UI.SortDirection sortDir = (Infragistics.Web.UI.SortDirection)Session["SelUserSortDir"];
            TemplateDataField tdItem = (TemplateDataField)dgUserList.Columns[strSortField];
            if (strSortField != "" && tdItem != null)
            {
                dgUserList.Behaviors.Sorting.SortedColumns.Clear(); ;
                dgUserList.Behaviors.Sorting.SortedColumns.Add(strSortField, sortDir);
            }
        }
        // Binding happens even when ds is null or has no tables.
        dgUserList.DataSource = ds;
        dgUserList.DataBind();

    }

    /// <summary>
    /// Adds the untitled Members column once, found by key, then gives it a new CheckTemplate and a
    /// 40% width on every call.
    /// </summary>
    private void CreateColumns()
    {
        // User
        TemplateDataField myCbColumn = (TemplateDataField)dgUserList.Columns["Members"];
        if (myCbColumn == null)
        {
            TemplateDataField colDep = new TemplateDataField();
            colDep.Key = "Members";
            colDep.Header.Text = "";
            dgUserList.Columns.Add(colDep);
        }
        myCbColumn = (TemplateDataField)dgUserList.Columns["Members"];
        CheckTemplate pCheckTempl = new CheckTemplate(this);
        myCbColumn.ItemTemplate = pCheckTempl;
        myCbColumn.Width = new Unit("40%");

    }

    /// <summary>
    /// Creates one auto-postback checkbox per user row, checked when the user is in htUserApprover.
    /// </summary>
    private class CheckTemplate : ITemplate
    {
        private UserAbsenceApprover ParentPage;
        public CheckTemplate(UserAbsenceApprover pPage)
        {
            ParentPage = pPage;
        }

        public void InstantiateIn(Control container)
        {
            TemplateContainer mytemplateContainer = (TemplateContainer)container;
            // Rows with an empty sys_username get no checkbox. The username serves as the control
            // ID, so the checkbox is recreated with the same ID on the postback that reports its
            // change.
            string strSelVal = ((DataRowView)mytemplateContainer.DataItem)["sys_username"].ToString();

            if (strSelVal != "")
            {
                CheckBox cbBtn = new CheckBox();
                cbBtn.Checked = IsEnable(strSelVal);
                cbBtn.ID = strSelVal;
                cbBtn.AutoPostBack = true;
                cbBtn.Attributes.Add("User", strSelVal);
                cbBtn.CheckedChanged += CheckBtn_CheckedChanged;
                container.Controls.Add(cbBtn);
            }
        }

        private bool IsEnable(string strUser)
        {
            if (ParentPage.htUserApprover[strUser] != null &&
                ParentPage.htUserApprover[strUser].ToString() == "true")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes "1" or "0" for the user and updates htUserApprover to match, then rebinds.
        /// UpdateList reloads the set from the database anyway, so the grid shows the stored state.
        /// </summary>
        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox sendbtn = (CheckBox)sender;
            string strUser = sendbtn.Attributes["User"].ToString();

            if (sendbtn.Checked)
            {
                UserDA.UpdUserAsApprover(strUser, "1");
                ParentPage.htUserApprover[strUser] = "true";
            }
            else
            {
                UserDA.UpdUserAsApprover(strUser, "0");
                if (ParentPage.htUserApprover[strUser] != null)
                {
                    ParentPage.htUserApprover.Remove(strUser);
                }
            }
            ParentPage.UpdateList();
        }
    }
    #endregion
}
