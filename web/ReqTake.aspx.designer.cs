public partial class Analyst_ReqTake
{
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddGrp;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.HyperLink hlBack;
    protected global::System.Web.UI.WebControls.Label lbGrp;
    protected global::System.Web.UI.WebControls.Label lbInfo;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::System.Web.UI.WebControls.RadioButton rbnOpenRq;
    protected global::System.Web.UI.WebControls.RadioButton rbnlistView;
}
