/*
 * Popup listing IT services, from which the opener window picks a request's impact. The first load
 * stores the opener's element name and a clear link. Every request reloads all items from
 * LibITServiceDA.GetItemInfo with an empty argument and binds them to a grid whose one template
 * column turns each row's sys_itservice into a link. Clicking it passes the service name and the
 * element name to the opener's effect_reqitservice and closes the popup.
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

public partial class SelReqItService : System.Web.UI.Page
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
    //目的：初期化
    //-----------------------------------------------------
    private void InitMyCtrl()
    {
        //ヘッダー部設定
        lbTTL.Text = "Select Impact";

        //親画面パラメータの取得
        ViewState["element"] = LayUtil.GetQueryString(Request, "element");

        //クリア URl
        hlClear.NavigateUrl = "javascript:window.opener.effect_reqitservice('','" + JsArg(ViewState["element"].ToString()) + "');self.close();";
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
    //目的：影響リスト
    //-----------------------------------------------------
    private void UpdateList()
    {
        //dg分初期化
        dg.ClearDataSource();

        //要求リスト取得
        ds = LibITServiceDA.GetItemInfo("");

        // With no data set or no tables the method returns right after clearing, so no column is
        // created and the font is not applied.
        if (ds == null || ds.Tables.Count <= 0) { return; }

        //作成
        CreateColumns();

        //dgにデータソースを追加
        dg.DataSource = ds;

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
        //影響
        string strCol = "ItService";
        // ItService is only the grid column's key; the cell text comes from the row's
        // sys_itservice field.
        TemplateDataField uwgFDRGROUP = (TemplateDataField)dg.Columns[strCol];
        if (uwgFDRGROUP == null)
        {
            TemplateDataField newTDF = new TemplateDataField();
            newTDF.Key = strCol;
            newTDF.Header.Text = "ItService";
            dg.Columns.Add(newTDF);
        }
        uwgFDRGROUP = (TemplateDataField)dg.Columns[strCol];
        uwgFDRGROUP.CssClass = "Col_Left";
        uwgFDRGROUP.ItemTemplate = new NameTemplate(this);
    }

    //-----------------------------------------------------
    //目的：選択時の一覧表更新
    //-----------------------------------------------------
    protected void ddCom_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        // The whole list is reloaded from the database.
        UpdateList();
    }
    #endregion

    #region dg クラス

    class NameTemplate : ITemplate
    {
        private SelReqItService pPage;

        public NameTemplate(SelReqItService page)
        {
            pPage = page;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            string strName = ((System.Data.DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_itservice"].ToString();
            HyperLink hlName = new HyperLink();
            // The service name serves as both the link text and the returned value, and both
            // script arguments are JS-encoded.
            hlName.NavigateUrl = "javascript:window.opener.effect_reqitservice('" + JsArg(strName) + "','" + JsArg(pPage.ViewState["element"].ToString()) + "');self.close();";
            hlName.Text = strName;
            container.Controls.Add(hlName);
        }
    }
    #endregion

}
