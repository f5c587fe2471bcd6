public partial class AWAssetSrch
{
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker CalendarFrom;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker CalendarTo;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl StyleArea;
    protected global::System.Web.UI.WebControls.CheckBox checkBoxAssetMake;
    protected global::System.Web.UI.WebControls.CheckBox checkBoxAssetModel;
    protected global::System.Web.UI.WebControls.CheckBox checkBoxAssetNames;
    protected global::System.Web.UI.WebControls.CheckBox checkBoxAssetTag;
    protected global::System.Web.UI.WebControls.CheckBox checkBoxHardware;
    protected global::System.Web.UI.WebControls.CheckBox checkBoxIPAddress;
    protected global::System.Web.UI.WebControls.CheckBox checkBoxInstalledApplications;
    protected global::System.Web.UI.WebControls.CheckBox checkBoxInternet;
    protected global::System.Web.UI.WebControls.CheckBox checkBoxMACAddress;
    protected global::System.Web.UI.WebControls.CheckBox checkBoxScannedFiles;
    protected global::System.Web.UI.WebControls.CheckBox checkBoxSerialNumber;
    protected global::System.Web.UI.WebControls.CheckBox checkBoxUserDefined;
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddFilter;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgResultData;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::System.Web.UI.WebControls.DropDownList drplstUserDefinedFields;
    protected global::AjaxControlToolkit.ResizableControlExtender extSize;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.PlaceHolder phCtrls;
    protected global::System.Web.UI.WebControls.Panel pnlDate;
    protected global::System.Web.UI.WebControls.Panel pnlUserDefinedFields;
    protected global::System.Web.UI.WebControls.TextBox textColNameH;
    protected global::System.Web.UI.WebControls.TextBox textColWidthH;
    protected global::System.Web.UI.WebControls.TextBox textHeightH;
    protected global::System.Web.UI.WebControls.TextBox textKey;
    protected global::System.Web.UI.WebControls.TextBox textMoveColH;
    protected global::System.Web.UI.WebControls.TextBox textTargetIndexH;
    protected global::System.Web.UI.WebControls.TextBox textWidthH;
}
