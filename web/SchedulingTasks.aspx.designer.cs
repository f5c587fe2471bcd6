public partial class SchedulingTasks
{
    protected global::System.Web.UI.WebControls.CheckBox chkFri;
    protected global::System.Web.UI.WebControls.CheckBox chkMon;
    protected global::System.Web.UI.WebControls.CheckBox chkSat;
    protected global::System.Web.UI.WebControls.CheckBox chkSun;
    protected global::System.Web.UI.WebControls.CheckBox chkThu;
    protected global::System.Web.UI.WebControls.CheckBox chkTue;
    protected global::System.Web.UI.WebControls.CheckBox chkWed;
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dateFrom;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dg;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogSchedule;
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogScheduleName;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.Label lbDelMSG;
    protected global::System.Web.UI.WebControls.Label lbMsg;
    protected global::System.Web.UI.WebControls.Label lbTTL;
    protected global::Infragistics.Web.UI.EditorControls.WebNumericEditor nDaily;
    protected global::Infragistics.Web.UI.EditorControls.WebNumericEditor nMonthly;
    protected global::Infragistics.Web.UI.EditorControls.WebNumericEditor nWeekly;
    protected global::System.Web.UI.WebControls.RadioButton radioDaily;
    protected global::System.Web.UI.WebControls.RadioButton radioMonthly;
    protected global::System.Web.UI.WebControls.RadioButton radioWeekly;
    protected global::System.Web.UI.WebControls.TextBox textIDH;
    protected global::System.Web.UI.WebControls.TextBox textName;
    protected global::System.Web.UI.WebControls.TextBox textOPH;
    protected global::Infragistics.Web.UI.EditorControls.WebDateTimeEditor timeDaily;
    protected global::Infragistics.Web.UI.EditorControls.WebDateTimeEditor timeMonthly;
    protected global::Infragistics.Web.UI.EditorControls.WebDateTimeEditor timeWeekly;
}
