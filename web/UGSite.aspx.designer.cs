public partial class Admin_UGSite {
    
    /// <summary>
    /// ScriptManager1 control.
    /// </summary>
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    
    /// <summary>
    /// lbTTL control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lbTTL;
    
    /// <summary>
    /// lbCompany control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lbCompany;
    
    /// <summary>
    /// ddCom control.
    /// </summary>
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddCom;
    
    /// <summary>
    /// lblsite control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lblsite;
    
    /// <summary>
    /// txtsite control.
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox txtsite;
    
    /// <summary>
    /// ImageButton4 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.ImageButton ImageButton4;
    
    /// <summary>
    /// dgWithCom control.
    /// </summary>
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgWithCom;
    
    /// <summary>
    /// dgWithoutCom control.
    /// </summary>
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgWithoutCom;
    
    /// <summary>
    /// pger control.
    /// </summary>
    protected global::CustomPager pger;
    
    /// <summary>
    /// PanelPager control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Panel PanelPager;
    
    /// <summary>
    /// lbDelMSG control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lbDelMSG;
    
    /// <summary>
    /// btnDel control.
    /// </summary>
    protected global::System.Web.UI.WebControls.ImageButton btnDel;
    
    /// <summary>
    /// dialogDelConfirm control.
    /// </summary>
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    
    /// <summary>
    /// lbMailOver control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lbMailOver;
    
    /// <summary>
    /// textMailOverReq control.
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox textMailOverReq;
    
    /// <summary>
    /// lbMailGrp control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lbMailGrp;
    
    /// <summary>
    /// ddMailUserGrp control.
    /// </summary>
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddMailUserGrp;
    
    /// <summary>
    /// lbMailGrpEvery control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lbMailGrpEvery;
    
    /// <summary>
    /// ddMailUserGrpIntvl control.
    /// </summary>
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddMailUserGrpIntvl;
    
    /// <summary>
    /// ImageButton1 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.ImageButton ImageButton1;
    
    /// <summary>
    /// dialogSetting control.
    /// </summary>
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogSetting;
    
    /// <summary>
    /// Label2 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label2;
    
    /// <summary>
    /// Label3 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label3;
    
    /// <summary>
    /// tMonOpen control.
    /// </summary>
    protected global::Infragistics.WebUI.WebDataInput.WebDateTimeEdit tMonOpen;
    
    /// <summary>
    /// Label4 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label4;
    
    /// <summary>
    /// tMonClose control.
    /// </summary>
    protected global::Infragistics.WebUI.WebDataInput.WebDateTimeEdit tMonClose;
    
    /// <summary>
    /// Label5 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label5;
    
    /// <summary>
    /// Label6 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label6;
    
    /// <summary>
    /// tTueOpen control.
    /// </summary>
    protected global::Infragistics.WebUI.WebDataInput.WebDateTimeEdit tTueOpen;
    
    /// <summary>
    /// Label7 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label7;
    
    /// <summary>
    /// tTueClose control.
    /// </summary>
    protected global::Infragistics.WebUI.WebDataInput.WebDateTimeEdit tTueClose;
    
    /// <summary>
    /// Label8 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label8;
    
    /// <summary>
    /// Label9 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label9;
    
    /// <summary>
    /// tWenOpen control.
    /// </summary>
    protected global::Infragistics.WebUI.WebDataInput.WebDateTimeEdit tWenOpen;
    
    /// <summary>
    /// Label10 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label10;
    
    /// <summary>
    /// tWenClose control.
    /// </summary>
    protected global::Infragistics.WebUI.WebDataInput.WebDateTimeEdit tWenClose;
    
    /// <summary>
    /// Label11 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label11;
    
    /// <summary>
    /// Label12 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label12;
    
    /// <summary>
    /// tThuOpen control.
    /// </summary>
    protected global::Infragistics.WebUI.WebDataInput.WebDateTimeEdit tThuOpen;
    
    /// <summary>
    /// Label13 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label13;
    
    /// <summary>
    /// tThuClose control.
    /// </summary>
    protected global::Infragistics.WebUI.WebDataInput.WebDateTimeEdit tThuClose;
    
    /// <summary>
    /// Label14 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label14;
    
    /// <summary>
    /// Label15 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label15;
    
    /// <summary>
    /// tFriOpen control.
    /// </summary>
    protected global::Infragistics.WebUI.WebDataInput.WebDateTimeEdit tFriOpen;
    
    /// <summary>
    /// Label16 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label16;
    
    /// <summary>
    /// tFriClose control.
    /// </summary>
    protected global::Infragistics.WebUI.WebDataInput.WebDateTimeEdit tFriClose;
    
    /// <summary>
    /// Label17 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label17;
    
    /// <summary>
    /// Label18 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label18;
    
    /// <summary>
    /// tSatOpen control.
    /// </summary>
    protected global::Infragistics.WebUI.WebDataInput.WebDateTimeEdit tSatOpen;
    
    /// <summary>
    /// Label19 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label19;
    
    /// <summary>
    /// tSatClose control.
    /// </summary>
    protected global::Infragistics.WebUI.WebDataInput.WebDateTimeEdit tSatClose;
    
    /// <summary>
    /// Label20 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label20;
    
    /// <summary>
    /// Label21 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label21;
    
    /// <summary>
    /// tSunOpen control.
    /// </summary>
    protected global::Infragistics.WebUI.WebDataInput.WebDateTimeEdit tSunOpen;
    
    /// <summary>
    /// Label22 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label22;
    
    /// <summary>
    /// tSunClose control.
    /// </summary>
    protected global::Infragistics.WebUI.WebDataInput.WebDateTimeEdit tSunClose;
    
    /// <summary>
    /// lbHoursMsg control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lbHoursMsg;
    
    /// <summary>
    /// ImageButton2 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.ImageButton ImageButton2;
    
    /// <summary>
    /// dialogHours control.
    /// </summary>
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHours;
    
    /// <summary>
    /// dgCPList control.
    /// </summary>
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid dgCPList;
    
    /// <summary>
    /// btnCPAdd control.
    /// </summary>
    protected global::System.Web.UI.WebControls.ImageButton btnCPAdd;
    
    /// <summary>
    /// dialogCP control.
    /// </summary>
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogCP;
    
    /// <summary>
    /// Label24 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label24;
    
    /// <summary>
    /// dateStart control.
    /// </summary>
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dateStart;
    
    /// <summary>
    /// Label25 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label Label25;
    
    /// <summary>
    /// dateEnd control.
    /// </summary>
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dateEnd;
    
    /// <summary>
    /// lbCPMSG control.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label lbCPMSG;
    
    /// <summary>
    /// ImageButton3 control.
    /// </summary>
    protected global::System.Web.UI.WebControls.ImageButton ImageButton3;
    
    /// <summary>
    /// dialogCPInfo control.
    /// </summary>
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogCPInfo;
    
    /// <summary>
    /// textOP control.
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox textOP;
    
    /// <summary>
    /// textNameH control.
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox textNameH;
    
    /// <summary>
    /// CurSel control.
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox CurSel;
    
    /// <summary>
    /// textSiteIdH control.
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox textSiteIdH;
    
    /// <summary>
    /// textCPSusIdH control.
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox textCPSusIdH;
    
    /// <summary>
    /// dialogHidden control.
    /// </summary>
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    
    /// <summary>
    /// UpdatePanel1 control.
    /// </summary>
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    
    /// <summary>
    /// form1 control.
    /// </summary>
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
