/*
 * Lets an administrator choose, per user and per column type, who receives the default result-set
 * form layouts, then copies each default layout into those users' own settings. Each request
 * rebuilds a grid of users with one checkbox column per type; the Problem and Change columns
 * appear only when the apprpclevel setting is "true". On save, every cell checkbox is read back
 * into a per-type Hashtable of user names kept in ViewState. ProcessCopy then loads each type's
 * default form once and saves it for the marked users. Both nested templates map column header
 * text to the same ViewState keys.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using QueryExtend;
using Infragistics.Web.UI.GridControls;
using AjaxControlToolkit;
using System.Collections.Generic;
using System.Data.SqlClient;

public partial class FormDesignerResultSetCopyFrmDef : System.Web.UI.Page
{
    protected void Page_Load(object sender, System.EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            dgUser.Columns[0].Header.Text = Application["appuserterm"].ToString();
        }
        // Runs on postbacks too, so the template columns and their checkboxes exist again before
        // imgSave_Click reads them and their posted state.
        InitGrid();
    }
    public void InitGrid()
    {
        // Columns must exist before DataBind so each template can instantiate a checkbox in every
        // bound row.
        CreateUserColumns();
        dgUser.DataSource = UserDA.GetUsers();
        dgUser.DataBind();
        LayUtil.SetFont(form1, Application);
        HideGridColumn();
    }
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Attached in OnInit so the handler is in place before Page_Load binds the grid; it
        // reapplies the page font as each row is initialized.
        dgUser.InitializeRow += new InitializeRowEventHandler(dgUser_InitializeRow);

    }
    private void HideGridColumn()
    {

    }

    void dgUser_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }
    void CreateUserColumns()
    {
        AddColumn(Application["apprequestterm"].ToString());
        AddColumn(Application["appactionterm"].ToString());
        AddColumn(Application["appsurveyterm"].ToString());
        // Each column key is its header text, and SetValues compares against these exact strings,
        // so any change here must also be made in both templates.
        AddColumn("Select " + Application["appenduserterm"].ToString());
        // The comparison is exact and case-sensitive, so a value of "True" adds neither column.
        if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
        {
            AddColumn("Problem");
            AddColumn("Change");
        }
    }
    private void AddColumn(string strList)
    {
        // FromKey yields null for an unknown key; reusing the existing field keeps repeated
        // InitGrid calls from duplicating columns, while the templates are still reassigned every
        // time.
        TemplateDataField templateField = (TemplateDataField)dgUser.Columns.FromKey(strList);

        if (templateField == null)
        {
            templateField = new TemplateDataField(true);
            templateField.Key = strList;
        }
        templateField.CssClass = "Col_Left1";
        templateField.Header.CssClass = "Col_Left1";
        templateField.HeaderTemplate = new CheckHeaderTemplate(strList, this);
        templateField.ItemTemplate = new CheckTemplate(strList, this);
        if (dgUser.Columns.FromKey(strList) == null)
        {
            dgUser.Columns.Add(templateField);
        }
    }

    /// <summary>
    /// Walks every row and cell and records each found checkbox's state in ViewState through
    /// CheckTemplate.SetValues, which must finish before ProcessCopy reads those tables.
    /// </summary>
    private void GetAllChekedCheckBox()
    {
        foreach (GridRecord dr in dgUser.Rows)
        {
            string strUid = ((DataRowView)dr.DataItem)["sys_username"].ToString();

            foreach (GridRecordItem dui in dr.Items)
            {
                // Cell checkboxes are named user name plus column key; cells without such a
                // control yield null and are skipped.
                CheckBox chk = dui.FindControl(strUid + dgUser.Columns[dui.Index].Key) as CheckBox;
                if (chk != null)
                {
                    // The new template is used only for its key mapping and ViewState update
                    // logic.
                    CheckTemplate newCheck = new CheckTemplate(dgUser.Columns[dui.Index].Key, this);
                    newCheck.SetValues(chk);
                }
            }

        }
    }
    protected void imgSave_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        GetAllChekedCheckBox();
        // Each call handles one column type independently, pairing its ViewState key with the
        // profile id it loads from and the per-user id it saves to.
        ProcessCopy("hrReq", "defaultrequest", "request");
        ProcessCopy("hrTask", "defaultaction", "action");
        ProcessCopy("hrSurvey", "defaultsurvey", "survey");
        ProcessCopy("hrSelEUser", "defaultselectenduser", "selectenduser");
        ProcessCopy("hrProblem", "defaultproblem", "problem");
        ProcessCopy("hrChange", "defaultchange", "change");
        // Shown even when no type had any user marked.
        lbMsg.Text = "Updated.";
    }
    private void ProcessCopy(string strType, string strXmlId, string strUserXmlId)
    {
        // No table for this type means nothing was recorded, so nothing is copied.
        if (this.ViewState[strType] == null) return;

        Hashtable ht = (Hashtable)this.ViewState[strType];
        if (ht.Count <= 0) return;

        // Loaded once per type and reused for every target user.
        string strRessetForm = FormDesignerDA.LoadRessetFormFromProfile(strXmlId);

        // An "(All)" entry set to "true" copies the form to every user with a non-empty name,
        // regardless of the other entries.
        if (ht["(All)"] != null && ht["(All)"].ToString() == "true")
        {
            DataSet ds = UserDA.GetUsers();
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    string strUid = dr["sys_username"].ToString();
                    if (strUid != "")
                    {
                        FormDesignerDA.SaveUserRessetForm(strUserXmlId, strUid, strRessetForm);
                    }
                }
            }
        }
        else
        {
            DataSet ds = UserDA.GetUsers();
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    string strUid = dr["sys_username"].ToString();
                    // Only users whose entry is the string "true" qualify; for example, with ht =
                    // {"u1": "true"}, only u1 receives the form.
                    if (strUid != "" && ht[strUid] != null && ht[strUid].ToString() == "true")
                    {
                        FormDesignerDA.SaveUserRessetForm(strUserXmlId, strUid, strRessetForm);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Builds each data cell's checkbox, and through SetValues records a checkbox's state in the
    /// ViewState table for its column.
    /// </summary>
    class CheckTemplate : ITemplate
    {
        private FormDesignerResultSetCopyFrmDef ParentPage;
        private string strType = "";

        public CheckTemplate(string type, FormDesignerResultSetCopyFrmDef page)
        {
            strType = type;
            ParentPage = page;
        }

        public void InstantiateIn(Control container)
        {
            string strUid = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_username"].ToString();

            CheckBox CheckBtn_ = new CheckBox();
            CheckBtn_.Checked = false;
            // For user "u1" in the "Problem" column the ID is "u1Problem", which
            // GetAllChekedCheckBox rebuilds to find it.
            CheckBtn_.ID = strUid + strType;
            CheckBtn_.Attributes.Add("User", strUid);
            CheckBtn_.Attributes.Add("Coltag", strType.Replace(" ", ""));
            // The client script receives the space-free column tag, matching the Coltag attribute
            // it shares with the header checkbox.
            CheckBtn_.Attributes.Add("onclick", "checkItem_All(this,'" + strType.Replace(" ", "") + "')");

            container.Controls.Add(CheckBtn_);

        }
        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (sender is CheckBox && (sender as CheckBox).Checked == false)
            {
                SetValues(sender as CheckBox);
            }
        }
        /// <summary>
        /// Maps the column header text to a ViewState key, then adds or removes the checkbox's user
        /// in that key's table.
        /// </summary>
        public void SetValues(CheckBox chkbox)
        {
            if (chkbox == null) return;

            string strUid = chkbox.Attributes["User"].ToString();
            // A header text that matches none of the branches falls back to the "hrReq" table.
            string strKey = "hrReq";

            if (strType == ParentPage.Application["apprequestterm"].ToString())
            {
                strKey = "hrReq";
            }
            else if (strType == ParentPage.Application["appactionterm"].ToString())
            {
                strKey = "hrTask";
            }
            else if (strType == ParentPage.Application["appsurveyterm"].ToString())
            {
                strKey = "hrSurvey";
            }
            else if (strType == "Select " + ParentPage.Application["appenduserterm"].ToString())
            {
                strKey = "hrSelEUser";
            }
            else if (strType == "Problem")
            {
                strKey = "hrProblem";
            }
            else if (strType == "Change")
            {
                strKey = "hrChange";
            }

            Hashtable ht = null;
            if (ParentPage.ViewState[strKey] == null) ht = new Hashtable();
            else
            {
                ht = (Hashtable)ParentPage.ViewState[strKey];
            }

            // A checked box adds the user once as "true", and an unchecked box removes an existing
            // entry. Because the table persists across postbacks, a user checked on one save and
            // unchecked on the next is dropped.
            if (chkbox.Checked && !ht.Contains(strUid))
            {
                ht[strUid] = "true";
            }
            else if (chkbox.Checked == false && ht.Contains(strUid))
            {
                ht.Remove(strUid);
            }
            // Written back so that a newly created table is kept and later reads in this request
            // see it.
            ParentPage.ViewState[strKey] = ht;
        }
    }

    /// <summary>
    /// Builds the select-all checkbox in each column header; its mapping to ViewState keys matches
    /// CheckTemplate.
    /// </summary>
    class CheckHeaderTemplate : ITemplate
    {
        private FormDesignerResultSetCopyFrmDef ParentPage;
        private string strType = "";

        public CheckHeaderTemplate(string type, FormDesignerResultSetCopyFrmDef page)
        {
            strType = type;
            ParentPage = page;
        }

        public void InstantiateIn(Control container)
        {
            CheckBox CheckBtn_ = new CheckBox();
            CheckBtn_.Checked = false;
            // For the "Problem" column this gives ID "chkAllProblem" and Coltag "ChkAllProblem",
            // while checkAll receives "Problem", the same tag carried by the cell checkboxes.
            CheckBtn_.ID = "chkAll" + strType.Replace(" ", "");
            CheckBtn_.Text = strType + " List View";
            CheckBtn_.Attributes.Add("Coltag", "ChkAll" + strType.Replace(" ", ""));
            CheckBtn_.Attributes.Add("onclick", "checkAll(this,'" + strType.Replace(" ", "") + "')");
            CheckBtn_.Style.Add("color", "#27415C");

            container.Controls.Add(CheckBtn_);

        }
        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (sender is CheckBox && (sender as CheckBox).Checked == false)
            {
                SetValues(sender as CheckBox);
            }
        }
        public void SetValues(CheckBox chkbox)
        {
            if (chkbox == null) return;

            string strUid = chkbox.Attributes["User"].ToString();
            string strKey = "hrReq";

            if (strType == ParentPage.Application["apprequestterm"].ToString())
            {
                strKey = "hrReq";
            }
            else if (strType == ParentPage.Application["appactionterm"].ToString())
            {
                strKey = "hrTask";
            }
            else if (strType == ParentPage.Application["appsurveyterm"].ToString())
            {
                strKey = "hrSurvey";
            }
            else if (strType == "Select " + ParentPage.Application["appenduserterm"].ToString())
            {
                strKey = "hrSelEUser";
            }
            else if (strType == "Problem")
            {
                strKey = "hrProblem";
            }
            else if (strType == "Change")
            {
                strKey = "hrChange";
            }

            Hashtable ht = null;
            if (ParentPage.ViewState[strKey] == null) ht = new Hashtable();
            else
            {
                ht = (Hashtable)ParentPage.ViewState[strKey];
            }

            if (chkbox.Checked && !ht.Contains(strUid))
            {
                ht[strUid] = "true";
            }
            else if (chkbox.Checked == false && ht.Contains(strUid))
            {
                ht.Remove(strUid);
            }
            ParentPage.ViewState[strKey] = ht;
        }
    }
}
