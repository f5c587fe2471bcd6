/*
 * Popup offering two fixed "logged by" choices to the opener window. The first load stores the
 * opener's element name in ViewState and sets a clear link that sends an empty value. Every
 * request builds an in-memory table with one row for the user term and one for the end-user term,
 * each paired with a placeholder token. The table is bound to a grid whose single template column
 * renders each row as a link; clicking it passes the token and the element name to the opener's
 * effect_loggedby and closes the popup.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.GridControls;

public partial class SelLoggedBy : System.Web.UI.Page
{
    public DataSet ds;

    //-----------------------------------------------------
    //目的：ページ初期化
    //-----------------------------------------------------
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack) { InitMyCtrl(); }
        UpdateList();
    }

    #region 初期化
    //-----------------------------------------------------
    //目的：ページコントロール初期化
    //-----------------------------------------------------
    private void InitMyCtrl()
    {
        //ヘッダー部設定
        lbTTL.Text = "Select";

        //親画面パラメータの取得
        ViewState["element"] = LayUtil.GetQueryString(Request, "element");

        //クリア URl
        hlClear.NavigateUrl = "javascript:window.opener.effect_loggedby('','" + JsArg(ViewState["element"].ToString()) + "');self.close();";
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        hlClear.Text = "Clear";
    }

    //-----------------------------------------------------
    //目的：JavaScript文字列引数のエンコード
    //-----------------------------------------------------
    private static string JsArg(object value)
    {
        return HttpUtility.JavaScriptStringEncode(Convert.ToString(value)).Replace("%", "\\u0025");
    }

    #endregion

    #region データ関連

    //-----------------------------------------------------
    //目的：ユーザー一覧表
    //-----------------------------------------------------
    private void UpdateList()
    {
        //dg分初期化
        dg.ClearDataSource();

        //リストアップ初期化
        DataTable myDT = new DataTable();

        //列定義
        DataColumn myDataColumn;

        //列生成、属性定義
        myDataColumn = new DataColumn();
        //★列項目：列の名前
        myDataColumn.DataType = System.Type.GetType("System.String");
        // Display label column, filled from Application terms.
        myDataColumn.ColumnName = "LoggedByName";
        myDataColumn.AutoIncrement = false;
        myDataColumn.Caption = "LoggedByName";
        myDataColumn.ReadOnly = false;
        myDataColumn.Unique = false;
        //★テーブルに列を追加
        myDT.Columns.Add(myDataColumn);

        //列生成、属性定義
        myDataColumn = new DataColumn();
        //★列項目：列の名前
        myDataColumn.DataType = System.Type.GetType("System.String");
        // Value column, holding the token sent back to the opener rather than a user name.
        myDataColumn.ColumnName = "LoggedByNameVal";
        myDataColumn.AutoIncrement = false;
        myDataColumn.Caption = "LoggedByNameVal";
        myDataColumn.ReadOnly = false;
        myDataColumn.Unique = false;
        //★テーブルに列を追加
        myDT.Columns.Add(myDataColumn);

        //行生成
        DataRow myDataRow;

        //行　生成＆初期化
        myDataRow = myDT.NewRow();
        //行へ情報を追加
        //★列　名前
        myDataRow["LoggedByName"] = Application["appuserterm"].ToString();
        //★列　値
        myDataRow["LoggedByNameVal"] = "{{user}}";
        //★行をテーブルに追加
        myDT.Rows.Add(myDataRow);

        //行　生成＆初期化
        myDataRow = myDT.NewRow();
        //行へ情報を追加
        //★列　名前
        myDataRow["LoggedByName"] = Application["appenduserterm"].ToString();
        //★列　値
        myDataRow["LoggedByNameVal"] = "{{enduser}}";
        //★行をテーブルに追加
        myDT.Rows.Add(myDataRow);

        //作成
        CreateColumns();

        //dgにデータソースを追加
        dg.DataSource = myDT;

        //dgをバインド
        this.dg.DataBind();

        //フォント変更
        LayUtil.SetFont(form1, Application);
    }

    //-----------------------------------------------------
    //目的：dg制作
    //-----------------------------------------------------
    private void CreateColumns()
    {
        //名前
        string strCol = "LoggedByName";
        // The column keyed LoggedByName is added only once, while its CssClass and template are
        // set on every call.
        TemplateDataField uwgFDRGROUP = (TemplateDataField)dg.Columns[strCol];
        if (uwgFDRGROUP == null)
        {
            TemplateDataField newTDF = new TemplateDataField();
            newTDF.Key = strCol;
            newTDF.Header.Text = "Logged By";
            dg.Columns.Add(newTDF);
        }
        uwgFDRGROUP = (TemplateDataField)dg.Columns[strCol];
        uwgFDRGROUP.CssClass = "Col_Left";
        uwgFDRGROUP.ItemTemplate = new NameTemplate(this);
    }

    //-----------------------------------------------------
    //目的：変更実行時、要求一覧表を更新する
    //-----------------------------------------------------
    protected void ddCom_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        // Rebuilding yields the same two rows, since the table depends only on Application terms.
        UpdateList();
    }

    #endregion

    #region dg クラス
    class NameTemplate : ITemplate
    {
        private SelLoggedBy pPage;

        public NameTemplate(SelLoggedBy page)
        {
            pPage = page;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            // Each link shows the label and sends the token; for example, the first row shows
            // Application["appuserterm"] and sends "{{user}}".
            string strName = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["LoggedByName"].ToString();
            string strNameVal = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["LoggedByNameVal"].ToString();

            HyperLink hlName = new HyperLink();
            // Both the token and the element name are JS-encoded before entering the javascript:
            // URL.
            hlName.NavigateUrl = "javascript:window.opener.effect_loggedby('" + JsArg(strNameVal) + "','" + JsArg(pPage.ViewState["element"].ToString()) + "');self.close();";
            hlName.Text = strName;
            container.Controls.Add(hlName);
        }
    }
    #endregion

}
