#pragma warning disable 1591

/// <summary>
///FormDesignerResultSetCopyFrmDef 類別。
///</summary>
/// <remarks>
///自動產生的類別。
///</remarks>
public partial class FormDesignerResultSetCopyFrmDef : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    
    /// <summary>
    /// Profile 屬性。
    /// </summary>
    protected global::System.Web.Profile.DefaultProfile Profile {
        // Casts the request's profile to the default profile type used by this site.
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    /// <summary>
    /// ApplicationInstance 屬性。
    /// </summary>
    protected global::ASP.global_asax ApplicationInstance {
        // Casts the running application object to the site's global application class.
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    
    /// <summary>
    /// ScriptManager1 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從 Designer 檔案移到程式碼後置檔案。
    /// </remarks>
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    
    /// <summary>
    /// lbTTL 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從 Designer 檔案移到程式碼後置檔案。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label lbTTL;
    
    /// <summary>
    /// dgUser 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從 Designer 檔案移到程式碼後置檔案。
    /// </remarks>
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgUser;
    
    /// <summary>
    /// lbMsg 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從 Designer 檔案移到程式碼後置檔案。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label lbMsg;
    
    /// <summary>
    /// imgSave 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從 Designer 檔案移到程式碼後置檔案。
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton imgSave;
    
    /// <summary>
    /// UpdatePanel1 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從 Designer 檔案移到程式碼後置檔案。
    /// </remarks>
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    
    /// <summary>
    /// form1 控制項。
    /// </summary>
    /// <remarks>
    /// 自動產生欄位。
    /// 若要進行修改，請將欄位宣告從 Designer 檔案移到程式碼後置檔案。
    /// </remarks>
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
