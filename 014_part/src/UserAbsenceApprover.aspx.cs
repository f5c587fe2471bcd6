/*
 * Lets an administrator mark which enabled users may approve absences, through a grid with one
 * auto-postback checkbox per user. Every request, postbacks included, reloads the user list,
 * rebuilds the approver lookup from sys_isapprover, re-creates the checkbox template column and
 * rebinds. This is what brings the checkboxes back so they can raise CheckedChanged. A sort the
 * user chooses is kept in Session and reapplied on each bind, and a checkbox change writes the
 * flag through UserDA before rebinding.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI;
using Infragistics.Web.UI.GridControls;

public class UserAbsenceApprover : System.Web.UI.Page
{
    /// <summary>
    /// Maps each username whose sys_isapprover is "1" to "true". It is rebuilt on every UpdateList
    /// and read by the checkbox template.
    /// </summary>
    private Hashtable htUserApprover;

    protected ScriptManager ScriptManager1;
    protected Label lbTTL;
    protected WebDataGrid dgUserList;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        dgUserList.ClearDataSource();
        // The sort handler is attached on every load because event wiring is not kept between
        // requests.
        dgUserList.Behaviors.Sorting.ColumnSorted += new ColumnSortedHandler(dgsortUserList_ColSorted);
        UpdateList();
    }

    protected void dgsortUserList_ColSorted(object sender, SortingEventArgs e)
    {
        // Only the first sorted column and its direction are remembered, for UpdateList to reapply
        // later.
        Session["SelUserSortField"] = ((ControlDataField)e.SortedColumns[0].Column).Key;
        Session["SelUserSortDir"] = e.SortedColumns[0].SortDirection;
    }

    private void InitMyCtrl()
    {
        ((FieldCaption)dgUserList.Columns[0].Header).Text = Application["appuserterm"].ToString();
        lbTTL.Text = "Manage " + Application["appuserterm"] + " Absence Approver";
        LayUtil.SetFont(form1, Application);
    }


    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        dgUserList.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }


    /// <summary>
    /// Runs for each row the grid initializes and reapplies the application font to the form.
    /// </summary>
    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }

    private void UpdateList()
    {
        DataSet dsData;

        // Starts from a fresh table each time, so a user whose flag was cleared in the database no
        // longer shows as checked.
        htUserApprover = new Hashtable();
        dsData = UserDA.GetEnableUserList();
        if ((dsData != null) && (dsData.Tables.Count > 0))
        {
            foreach (DataRow drow in dsData.Tables[0].Rows)
            {
                if (drow["sys_isapprover"].ToString() == "1")
                {
                    htUserApprover[drow["sys_username"].ToString()] = "true";
                }
            }
        }

        CreateColumns();
        // The saved sort is reapplied only when both Session values exist and the key names a
        // column in the grid.
        if ((Session["SelUserSortField"] != null) && (Session["SelUserSortDir"] != null))
        {
            String field = Session["SelUserSortField"].ToString();
            Infragistics.Web.UI.SortDirection dir = (Infragistics.Web.UI.SortDirection)Session["SelUserSortDir"];
            TemplateDataField tf = (TemplateDataField)dgUserList.Columns[field];
            if ((field != "") && (tf != null))
            {
                dgUserList.Behaviors.Sorting.SortedColumns.Clear();
                dgUserList.Behaviors.Sorting.SortedColumns.Add(field, dir);
            }
        }
        dgUserList.DataSource = dsData;
        dgUserList.DataBind();
    }

    private void CreateColumns()
    {
        // The "Members" column is added only once. Its template is replaced on every call so the
        // checkboxes read this request's htUserApprover.
        TemplateDataField col = (TemplateDataField)dgUserList.Columns["Members"];
        if (col == null)
        {
            TemplateDataField df = new TemplateDataField();
            df.Key = "Members";
            df.Header.Text = "";
            dgUserList.Columns.Add(df);
        }
        col = (TemplateDataField)dgUserList.Columns["Members"];
        col.ItemTemplate = new CheckTemplate(this);
        col.Width = new Unit("40%");

    }

    #region GridCell

    private class CheckTemplate : ITemplate
    { 
        private UserAbsenceApprover ParentPage;
        public CheckTemplate(UserAbsenceApprover pPage)
        {
            ParentPage = pPage;
        }

        public void InstantiateIn(Control container)
        {
            // Rows with an empty username get no checkbox.
            String strUser = ((DataRowView)((TemplateContainer)container).DataItem)["sys_username"].ToString();
            if (strUser != "")
            {
                CheckBox checkBtn = new CheckBox();
                checkBtn.Checked = IsEnable(strUser);
                // Using the username as the control ID keeps each row's checkbox ID stable across
                // requests, so its posted state lines up with the same user.
                checkBtn.ID = strUser;
                checkBtn.AutoPostBack = true;
                // The username is also stored as an attribute, which the change handler reads
                // back.
                checkBtn.Attributes.Add("User", strUser);
                checkBtn.CheckedChanged += CheckBtn_CheckedChanged;
                container.Controls.Add(checkBtn);
            }
        }

        /// <summary>
        /// Returns true only when the user has a "true" entry; users missing from the table count
        /// as non-approvers.
        /// </summary>
        private bool IsEnable(String strUser)
        {
            if ((ParentPage.htUserApprover[strUser] != null) && (ParentPage.htUserApprover[strUser].ToString()=="true"))
                return true;
            return false;
        }

        /// <summary>
        /// Saves the new flag ("1" or "0"), mirrors it in htUserApprover, then rebinds so the grid
        /// shows the stored state.
        /// </summary>
        protected void CheckBtn_CheckedChanged(Object sender, EventArgs e)
        {
            CheckBox checkBtn = (CheckBox)sender;
            String strUser = checkBtn.Attributes["User"].ToString();
            if (checkBtn.Checked)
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
