public partial class SysAppearance
{
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource2;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddFont;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddFontSize;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddTTLFontSize;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.RadioButton radioAppletini;
    protected global::System.Web.UI.WebControls.RadioButton radioCaribbean;
    protected global::System.Web.UI.WebControls.RadioButton radioClaymation;
    protected global::System.Web.UI.WebControls.RadioButton radioElectricBlue;
    protected global::System.Web.UI.WebControls.RadioButton radioHarvest;
    protected global::System.Web.UI.WebControls.RadioButton radioLucidDream;
    protected global::System.Web.UI.WebControls.RadioButton radioNautilus;
    protected global::System.Web.UI.WebControls.RadioButton radioOffice2007Black;
    protected global::System.Web.UI.WebControls.RadioButton radioOffice2007Blue;
    protected global::System.Web.UI.WebControls.RadioButton radioOffice2007Silver;
    protected global::System.Web.UI.WebControls.RadioButton radioPear;
    protected global::System.Web.UI.WebControls.RadioButton radioRedPlanet;
    protected global::System.Web.UI.WebControls.RadioButton radioRenralio;
    protected global::System.Web.UI.WebControls.RadioButton radioRubberBlack;
    protected global::System.Web.UI.WebControls.RadioButton radioTrendy;
    protected global::System.Web.UI.WebControls.TextBox textFontColor;
    protected global::System.Web.UI.WebControls.TextBox textTTLFontColor;
    protected global::Infragistics.Web.UI.LayoutControls.WebTab wtSetting;
}
