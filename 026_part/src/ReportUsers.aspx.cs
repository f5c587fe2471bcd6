/*
 * Lets an administrator choose which users may view one report and whether access to it is
 * restricted. The first load reads the report id from the query string and checks access. It then
 * seeds a set of allowed user names from the database into the session. Every request rebuilds a
 * user grid whose Permit column holds one auto-posting checkbox per user, and each toggle posts
 * back and updates that session set. Only the save button writes the restriction flag and the set
 * to the database, then returns to the report property page.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.GridControls;

public partial class ReportUsers : System.Web.UI.Page
{
    /// <summary>
    /// Names of users currently ticked, each stored with the value "true". A new page object is
    /// built per request, so on postbacks UpdateList reloads this field from
    /// Session["ReportUsers"].
    /// </summary>
    private Hashtable htUserAllow;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        // UpdateList runs on every request, postbacks included, so the checkboxes exist again
        // before postback events are raised and their CheckedChanged handlers can fire. It also
        // loads htUserAllow before btnSave_Click reads it.
        UpdateList();
    }

    //-------------------------------------------------------
    //目的：ページ初期化
    //-------------------------------------------------------
    private void InitMyCtrl()
    {
        //report idパラメーター取得
        ViewState["sys_report_id"] = LayUtil.GetQueryString(Request, "sys_report_id");
        string strId = ViewState["sys_report_id"].ToString();

        //数値チェック
        if (!LayUtil.IsNumeric(strId)) { Response.End(); }
        //アクセス権のチェック
        if (Session["User"].ToString() != "Admin")
        {
            // For users other than Admin, a report whose sys_report_resaccess is "true" ends the
            // response unless ReportingDA.UserAllowed admits the current user.
            DataRow drReports = ReportingDA.GetReportInfo(strId).Tables[0].Rows[0];
            //制限あり参照の場合
            if (drReports["sys_report_resaccess"].ToString() == "true")
            {
                //閲覧不可の場合
                if (ReportingDA.UserAllowed(drReports["sys_report_id"].ToString(), Session["User"].ToString()) == false)
                {
                    Response.End();
                    return;
                }
            }
        }
        //　帳票情報取得
        DataSet drReport = ReportingDA.GetReportInfo(strId);
        // A missing data set, table or row ends the response with nothing rendered.
        if ((drReport == null) || (drReport.Tables.Count <= 0) || (drReport.Tables[0].Rows.Count <= 0))
        {
            Response.End();
        }
        else
        {
            //参照制限チェック
            if (drReport.Tables[0].Rows[0]["sys_report_resaccess"].ToString() == "true")
            {
                chkRestAccess.Checked = true;
            }
            else
            {
                chkRestAccess.Checked = false;
            }

            //　閲覧できるユーザーを取得
            DataSet ds = ReportingDA.GetReportAllow(strId);
            //　変数ステータス開始
            htUserAllow = new Hashtable();
            //　集合にユーザーを追加
            foreach (DataRow drUAC in ds.Tables[0].Rows)
            {
                // A user name repeated in the rows is stored once, because the same key is
                // overwritten.
                htUserAllow[drUAC["sys_username"].ToString()] = "true";
            }
            //　セッションに変数ステータスを格納
            Session["ReportUsers"] = htUserAllow;

            // Back link to the report's property page, keeping the same report id.
            hlBack.NavigateUrl = "ReportMngProperty.aspx?sys_report_id=" + strId;

            //　フォント変更
            LayUtil.SetFont(form1, Application);
        }
    }

    #region DataGrid
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Hooked in OnInit so the handler is attached on every request before the grid binds in
        // Page_Load.
        dgUsers.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(dg_InitializeRow);
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        // The font is reapplied to the whole form each time a row is initialized.
        LayUtil.SetFont(form1, Application);
    }

    //-------------------------------------------------------
    //目的：ユーザーリスト更新
    //-------------------------------------------------------
    private void UpdateList()
    {
        dgUsers.ClearDataSource();
        if (IsPostBack)
        {
            // On postbacks the field starts null, so the set kept by the checkbox handlers is read
            // back from the session. On first load InitMyCtrl has just filled it.
            htUserAllow = (Hashtable)Session["ReportUsers"];
        }
        TemplateDataField templateColumn = (TemplateDataField)dgUsers.Columns["Permit"];
        // The Permit column is added only when missing, but its template is assigned again on
        // every call.
        if (templateColumn == null)
        {
            TemplateDataField tc = new TemplateDataField();
            tc.Key = "Permit";
            tc.Header.Text = "Permit";
            dgUsers.Columns.Add(tc);
        }
        templateColumn = (TemplateDataField)dgUsers.Columns["Permit"];
        templateColumn.ItemTemplate = new CheckUserAllowAccess(this);
        // Each row returned by UserDA.GetUsers becomes one grid row, and the template reads its
        // sys_username.
        dgUsers.DataSource = UserDA.GetUsers();
        this.dgUsers.DataBind();
        //　フォント変更
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Builds the Permit cell for one user row and keeps the session's allowed set in step with
    /// that row's checkbox.
    /// </summary>
    class CheckUserAllowAccess : ITemplate
    {
        private ReportUsers ParentPage;
        public CheckUserAllowAccess(ReportUsers page)
        {
            ParentPage = page;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            string strId = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_username"].ToString();
            // Rows with an empty user name get no checkbox.
            if (strId != "")
            {
                CheckBox chk = new CheckBox();
                // Admin is shown ticked and locked whatever the stored set holds, so it cannot be
                // toggled from here.
                if (strId == "Admin")
                {
                    chk.Checked = true;
                    chk.Enabled = false;
                }
                else
                {
                    chk.Checked = IsAllow(strId);
                }
                // The checkbox ID and its User attribute are both the user name; the handler reads
                // the name back from the attribute.
                chk.ID = strId;
                // AutoPostBack makes each click a postback, so the set changes one user at a time
                // before Save.
                chk.AutoPostBack = true;
                chk.Attributes.Add("User", strId);
                chk.CheckedChanged += new EventHandler(CheckBtn_CheckedChanged);
                container.Controls.Add(chk);
            }
        }

        //-------------------------------------------------------
        //目的：当ユーザーIDが閲覧可能か確認
        //-------------------------------------------------------
        private bool IsAllow(string strName)
        {
            // A name counts as allowed only when it is present with the value "true"; a missing
            // key gives false.
            if (ParentPage.htUserAllow[strName] != null && ParentPage.htUserAllow[strName].ToString() == "true")
                return true;
            else
                return false;
        }

        //-------------------------------------------------------
        //目的：閲覧許可の設定を変更する時実行される内容
        //-------------------------------------------------------
        protected void CheckBtn_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox myBtn = (CheckBox)sender;
            string strId = myBtn.Attributes["User"].ToString();

            if (myBtn.Checked)
            {
                // Ticking stores "true" and unticking removes the key, so the set only ever holds
                // "true" values.
                ParentPage.htUserAllow[strId] = "true";
            }
            else
            {
                if (ParentPage.htUserAllow[strId] != null)
                {
                    ParentPage.htUserAllow.Remove(strId);
                }
            }
            // Writes the set back so the next postback, including Save, sees this change.
            ParentPage.Session["ReportUsers"] = ParentPage.htUserAllow;
        }
    }

    protected void btnSave_Click(object sender, ImageClickEventArgs e)
    {
        // The report id comes from ViewState, set on first load.
        string strId = ViewState["sys_report_id"].ToString();
        //参照制限更新
        if (ReportingDA.UpdReportRes(strId, chkRestAccess.Checked) == true)
        {
            //　データベースから先削除
            ReportingDA.ClearReportAllow(strId);

            // Clearing the stored rows first and then inserting one row per key makes the database
            // list match the session set exactly.
            foreach (string key in htUserAllow.Keys)    //　変数のステータスでキーを回しかける
            {
                if (htUserAllow[key].ToString() == "true")
                {
                    //　データベースに該当IDを挿入
                    ReportingDA.InsReportAllow(strId, key);
                }
            }
            //遷移
            Response.Redirect("ReportMngProperty.aspx?sys_report_id=" + strId);
        }
        else
        {
            // When UpdReportRes does not return true, the allow list is left untouched and the
            // page stays open with this message.
            lbMsg.Text = "Failed to save.";
            return;
        }
    }
    #endregion

}
