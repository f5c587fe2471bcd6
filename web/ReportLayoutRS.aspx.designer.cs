public partial class ReportLayoutRS {
    
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    
    protected global::System.Web.UI.WebControls.Label lbTTL;
    
    protected global::System.Web.UI.WebControls.Label Label3;
    
    protected global::System.Web.UI.WebControls.TextBox textLeft;
    
    protected global::System.Web.UI.WebControls.Label Label13;
    
    protected global::System.Web.UI.WebControls.Label Label4;
    
    protected global::System.Web.UI.WebControls.TextBox textTop;
    
    protected global::System.Web.UI.WebControls.Label Label9;
    
    protected global::System.Web.UI.WebControls.Label lbMSG;
    
    protected global::System.Web.UI.WebControls.ImageButton imgBack;
    
    protected global::System.Web.UI.WebControls.ImageButton imgSave;
    
    protected global::System.Web.UI.WebControls.Label lbInfo;
    
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogInfo;
    
    protected global::System.Web.UI.WebControls.TextBox textGlobalH;
    
    protected global::System.Web.UI.WebControls.TextBox textFormH;
    
    protected global::System.Web.UI.WebControls.TextBox textReqClassH;
    
    protected global::System.Web.UI.WebControls.TextBox textEleH;
    
    protected global::System.Web.UI.WebControls.TextBox textFieldH;
    
    protected global::System.Web.UI.WebControls.TextBox textQukInfoH;
    
    protected global::System.Web.UI.WebControls.TextBox textRessetH;
    
    protected global::System.Web.UI.WebControls.TextBox textBrandH;
    
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
