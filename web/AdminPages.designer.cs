#pragma warning disable 1591

    /// <summary>
    ///FormDesignerSetting 的控制項。
    ///</summary>
    public partial class FormDesignerSetting {
        
        /// <summary>
        /// ScriptManager1 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        
        /// <summary>
        /// lbTTL 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lbTTL;
        
        /// <summary>
        /// Label1 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label Label1;
        
        /// <summary>
        /// textPixels 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox textPixels;
        
        /// <summary>
        /// Label2 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label Label2;
        
        /// <summary>
        /// lbMsg 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lbMsg;
        
        /// <summary>
        /// imgSave 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.ImageButton imgSave;
        
        /// <summary>
        /// form1 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
    
    /// <summary>
    ///SysApplication 的控制項。
    ///</summary>
    public partial class SysApplication {
        
        /// <summary>
        /// ScriptManager1 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        
        /// <summary>
        /// lbTTL 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lbTTL;
        
        /// <summary>
        /// Label27 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label Label27;
        
        /// <summary>
        /// textAppTitle 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox textAppTitle;
        
        /// <summary>
        /// Label1 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label Label1;
        
        /// <summary>
        /// textAppBackColor 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox textAppBackColor;
        
        /// <summary>
        /// cpField 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::Telerik.Web.UI.RadColorPicker cpField;
        
        /// <summary>
        /// Label59 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label Label59;
        
        /// <summary>
        /// textAppBackImg 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox textAppBackImg;
        
        /// <summary>
        /// lbColorScheme 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lbColorScheme;
        
        /// <summary>
        /// ddColorScheme 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::Infragistics.Web.UI.ListControls.WebDropDown ddColorScheme;
        
        /// <summary>
        /// lbUserDefColor 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lbUserDefColor;
        
        /// <summary>
        /// tbUserDefColor 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox tbUserDefColor;
        
        /// <summary>
        /// cpUserDefColor 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::Telerik.Web.UI.RadColorPicker cpUserDefColor;
        
        /// <summary>
        /// Label2 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label Label2;
        
        /// <summary>
        /// ddCompany 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::Infragistics.Web.UI.ListControls.WebDropDown ddCompany;
        
        /// <summary>
        /// Label3 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label Label3;
        
        /// <summary>
        /// ddProblemChange 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::Infragistics.Web.UI.ListControls.WebDropDown ddProblemChange;
        
        /// <summary>
        /// Label4 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label Label4;
        
        /// <summary>
        /// ddLoginAuthentication 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::Infragistics.Web.UI.ListControls.WebDropDown ddLoginAuthentication;
        
        /// <summary>
        /// Label5 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label Label5;
        
        /// <summary>
        /// tbLoginAuthenticationLDAPServer 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox tbLoginAuthenticationLDAPServer;
        
        /// <summary>
        /// Label6 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label Label6;
        
        /// <summary>
        /// Label7 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label Label7;
        
        /// <summary>
        /// tbLoginAuthenticationDefDomain 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox tbLoginAuthenticationDefDomain;
        
        /// <summary>
        /// lblsitedoc 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblsitedoc;
        
        /// <summary>
        /// ddSitedoc 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::Infragistics.Web.UI.ListControls.WebDropDown ddSitedoc;
        
        /// <summary>
        /// lblDefLocalTime 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblDefLocalTime;
        
        /// <summary>
        /// ddDefLocalTime 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::Infragistics.Web.UI.ListControls.WebDropDown ddDefLocalTime;
        
        /// <summary>
        /// lblDashboard 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblDashboard;
        
        /// <summary>
        /// ddDashboard 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::Infragistics.Web.UI.ListControls.WebDropDown ddDashboard;
        
        /// <summary>
        /// lbMsg 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lbMsg;
        
        /// <summary>
        /// imgSave 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.ImageButton imgSave;
        
        /// <summary>
        /// ExplorerWindow 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::Telerik.Web.UI.RadWindow ExplorerWindow;
        
        /// <summary>
        /// form1 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
    
    /// <summary>
    ///ReportLayoutField 的控制項。
    ///</summary>
    public partial class ReportLayoutField {
        
        /// <summary>
        /// ScriptManager1 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        
        /// <summary>
        /// lbTTL 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lbTTL;
        
        /// <summary>
        /// Label1 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label Label1;
        
        /// <summary>
        /// lbFieldName 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lbFieldName;
        
        /// <summary>
        /// Label2 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label Label2;
        
        /// <summary>
        /// textHeading 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox textHeading;
        
        /// <summary>
        /// Label5 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label Label5;
        
        /// <summary>
        /// ddFont 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::Infragistics.Web.UI.ListControls.WebDropDown ddFont;
        
        /// <summary>
        /// Label6 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label Label6;
        
        /// <summary>
        /// ddFontSize 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::Infragistics.Web.UI.ListControls.WebDropDown ddFontSize;
        
        /// <summary>
        /// Label7 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label Label7;
        
        /// <summary>
        /// textFieldColor 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox textFieldColor;
        
        /// <summary>
        /// cpField 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::Telerik.Web.UI.RadColorPicker cpField;
        
        /// <summary>
        /// Label11 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label Label11;
        
        /// <summary>
        /// textWidth 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox textWidth;
        
        /// <summary>
        /// Label8 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label Label8;
        
        /// <summary>
        /// Label3 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label Label3;
        
        /// <summary>
        /// ddAlign 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::Infragistics.Web.UI.ListControls.WebDropDown ddAlign;
        
        /// <summary>
        /// Label4 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label Label4;
        
        /// <summary>
        /// ddHeaderAlign 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::Infragistics.Web.UI.ListControls.WebDropDown ddHeaderAlign;
        
        /// <summary>
        /// Label9 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label Label9;
        
        /// <summary>
        /// chkFilter 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.CheckBox chkFilter;
        
        /// <summary>
        /// lbMSG 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lbMSG;
        
        /// <summary>
        /// imgBack 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.ImageButton imgBack;
        
        /// <summary>
        /// imgSave 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.ImageButton imgSave;
        
        /// <summary>
        /// lbInfo 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lbInfo;
        
        /// <summary>
        /// dialogInfo 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
        
        /// <summary>
        /// textSrchFormH 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox textSrchFormH;
        
        /// <summary>
        /// textFormH 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox textFormH;
        
        /// <summary>
        /// textReqClassH 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox textReqClassH;
        
        /// <summary>
        /// textEleH 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox textEleH;
        
        /// <summary>
        /// textFieldH 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox textFieldH;
        
        /// <summary>
        /// textQukInfoH 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox textQukInfoH;
        
        /// <summary>
        /// textRessetH 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox textRessetH;
        
        /// <summary>
        /// textGlobalH 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox textGlobalH;
        
        /// <summary>
        /// dialogHidden 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
        
        /// <summary>
        /// form1 控制項。
        /// </summary>
        /// <remarks>
        /// 自動產生的欄位。
        /// 若要進行修改，請將欄位宣告從設計師檔案中移到程式碼後置檔案。
        /// </remarks>
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
#pragma warning restore 1591
