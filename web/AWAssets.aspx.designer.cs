#pragma warning disable 1591

public partial class AWAssets
{
    /// <summary>
    /// ScriptManager1 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從設計工具專案中的
    /// 檔案移到程式碼後置檔中。
    /// </remarks>
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    
    /// <summary>
    /// lbNoSite 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從設計工具專案中的
    /// 檔案移到程式碼後置檔中。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label lbNoSite;
    
    /// <summary>
    /// treeAsset 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從設計工具專案中的
    /// 檔案移到程式碼後置檔中。
    /// </remarks>
    protected global::Telerik.Web.UI.RadTreeView treeAsset;
    
    /// <summary>
    /// UpdatePanel1 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從設計工具專案中的
    /// 檔案移到程式碼後置檔中。
    /// </remarks>
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    
    /// <summary>
    /// Label2 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從設計工具專案中的
    /// 檔案移到程式碼後置檔中。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label Label2;
    
    /// <summary>
    /// lbLinkAdmin1 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從設計工具專案中的
    /// 檔案移到程式碼後置檔中。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label lbLinkAdmin1;
    
    /// <summary>
    /// hlLinkAdmin1 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從設計工具專案中的
    /// 檔案移到程式碼後置檔中。
    /// </remarks>
    protected global::System.Web.UI.WebControls.HyperLink hlLinkAdmin1;
    
    /// <summary>
    /// Label1 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從設計工具專案中的
    /// 檔案移到程式碼後置檔中。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label Label1;
    
    /// <summary>
    /// Label3 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從設計工具專案中的
    /// 檔案移到程式碼後置檔中。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label Label3;
    
    /// <summary>
    /// lbLinkAdmin2 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從設計工具專案中的
    /// 檔案移到程式碼後置檔中。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label lbLinkAdmin2;
    
    /// <summary>
    /// hlLinkAdmin2 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從設計工具專案中的
    /// 檔案移到程式碼後置檔中。
    /// </remarks>
    protected global::System.Web.UI.WebControls.HyperLink hlLinkAdmin2;
    
    /// <summary>
    /// pnlNoDbInfo 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從設計工具專案中的
    /// 檔案移到程式碼後置檔中。
    /// </remarks>
    protected global::System.Web.UI.WebControls.PlaceHolder pnlNoDbInfo;
    
    /// <summary>
    /// wsMain 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從設計工具專案中的
    /// 檔案移到程式碼後置檔中。
    /// </remarks>
    protected global::Infragistics.Web.UI.LayoutControls.WebSplitter wsMain;
    
    /// <summary>
    /// Label4 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從設計工具專案中的
    /// 檔案移到程式碼後置檔中。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label Label4;
    
    /// <summary>
    /// Label5 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從設計工具專案中的
    /// 檔案移到程式碼後置檔中。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label Label5;
    
    /// <summary>
    /// tbDBServer 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從設計工具專案中的
    /// 檔案移到程式碼後置檔中。
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox tbDBServer;
    
    /// <summary>
    /// Label6 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從設計工具專案中的
    /// 檔案移到程式碼後置檔中。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label Label6;
    
    /// <summary>
    /// tbDBName 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從設計工具專案中的
    /// 檔案移到程式碼後置檔中。
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox tbDBName;
    
    /// <summary>
    /// Label8 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從設計工具專案中的
    /// 檔案移到程式碼後置檔中。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label Label8;
    
    /// <summary>
    /// tbUser 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從設計工具專案中的
    /// 檔案移到程式碼後置檔中。
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox tbUser;
    
    /// <summary>
    /// Label9 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從設計工具專案中的
    /// 檔案移到程式碼後置檔中。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label Label9;
    
    /// <summary>
    /// tbPass 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從設計工具專案中的
    /// 檔案移到程式碼後置檔中。
    /// </remarks>
    protected global::System.Web.UI.WebControls.TextBox tbPass;
    
    /// <summary>
    /// lbInfo 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從設計工具專案中的
    /// 檔案移到程式碼後置檔中。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label lbInfo;
    
    /// <summary>
    /// btnImpAWDB 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從設計工具專案中的
    /// 檔案移到程式碼後置檔中。
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton btnImpAWDB;
    
    /// <summary>
    /// dialogInfo 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從設計工具專案中的
    /// 檔案移到程式碼後置檔中。
    /// </remarks>
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    
    /// <summary>
    /// lbMsg 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從設計工具專案中的
    /// 檔案移到程式碼後置檔中。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label lbMsg;
    
    /// <summary>
    /// dialogMsg 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從設計工具專案中的
    /// 檔案移到程式碼後置檔中。
    /// </remarks>
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    
    /// <summary>
    /// form1 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從設計工具專案中的
    /// 檔案移到程式碼後置檔中。
    /// </remarks>
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
#pragma warning restore 1591
