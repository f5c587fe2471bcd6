<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_UGSite" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register Src="CustomPager.ascx" TagName="CustomPager" TagPrefix="uc" %>
<%@ Register TagPrefix="igi" Namespace="Infragistics.WebUI.WebDataInput" Assembly="Infragistics.WebUI.WebDataInput" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:HyperLink ID="hlAdd" runat="server" NavigateUrl="UGSiteInfo.aspx" Text="Add" />
        <asp:Label ID="lbCompany" runat="server" />
        <igl:WebDropDown ID="ddCom" runat="server" />
        <asp:Label ID="lblsite" runat="server"><%=Application["appsiteterm"]%></asp:Label>
        <asp:TextBox ID="txtsite" runat="server" />
        <asp:ImageButton ID="ImageButton4" runat="server" AlternateText="Search" OnClick="imgbtnsearchprv_Click" />
        <igg:WebDataGrid ID="dgWithCom" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:BoundDataField DataFieldName="sys_company_id" Key="sys_company_id"><Header Text="Company" /></igg:BoundDataField>
                <igg:TemplateDataField Key="sys_siteid">
                    <Header Text="Site" />
                    <ItemTemplate><a href='<%# GetSiteUrl(Eval("sys_siteid")) %>'><%# Eval("sys_siteid") %></a></ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="Edit">
                    <Header Text="" />
                    <ItemTemplate>
                        <asp:ImageButton ID="btnEditWHPre" runat="server" AlternateText="Working hours" CommandArgument='<%# Eval("sys_siteid") %>' OnClick="btnEditWHPre_Clicked" />
                        <asp:ImageButton ID="btnEditSettingPre" runat="server" AlternateText="Settings" CommandArgument='<%# Eval("sys_siteid") %>' OnClick="btnEditSettingPre_Clicked" />
                        <asp:ImageButton ID="btnEditCPPre" runat="server" AlternateText="Closed periods" CommandArgument='<%# Eval("sys_siteid") %>' OnClick="btnEditCPPre_Clicked" />
                        <a href='<%# "UGSiteMail.aspx?sys_siteid=" + HttpUtility.UrlEncode(Eval("sys_siteid").ToString()) %>'>Mail</a>
                    </ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="Delete">
                    <Header Text="" />
                    <ItemTemplate><a href="javascript:void(0)" onclick="document.getElementById('<%= textNameH.ClientID %>').value='<%# Eval("sys_siteid") %>';document.getElementById('<%= dialogDelConfirm.ClientID %>').style.display='';">Delete</a></ItemTemplate>
                </igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        <igg:WebDataGrid ID="dgWithoutCom" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:TemplateDataField Key="sys_siteid">
                    <Header Text="Site" />
                    <ItemTemplate><a href='<%# GetSiteUrl(Eval("sys_siteid")) %>'><%# Eval("sys_siteid") %></a></ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="Edit">
                    <Header Text="" />
                    <ItemTemplate>
                        <asp:ImageButton ID="btnEditWHPre" runat="server" AlternateText="Working hours" CommandArgument='<%# Eval("sys_siteid") %>' OnClick="btnEditWHPre_Clicked" />
                        <asp:ImageButton ID="btnEditSettingPre" runat="server" AlternateText="Settings" CommandArgument='<%# Eval("sys_siteid") %>' OnClick="btnEditSettingPre_Clicked" />
                        <asp:ImageButton ID="btnEditCPPre" runat="server" AlternateText="Closed periods" CommandArgument='<%# Eval("sys_siteid") %>' OnClick="btnEditCPPre_Clicked" />
                        <a href='<%# "UGSiteMail.aspx?sys_siteid=" + HttpUtility.UrlEncode(Eval("sys_siteid").ToString()) %>'>Mail</a>
                    </ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="Delete">
                    <Header Text="" />
                    <ItemTemplate><a href="javascript:void(0)" onclick="document.getElementById('<%= textNameH.ClientID %>').value='<%# Eval("sys_siteid") %>';document.getElementById('<%= dialogDelConfirm.ClientID %>').style.display='';">Delete</a></ItemTemplate>
                </igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        <uc:CustomPager ID="pger" runat="server" />
        <asp:Panel ID="PanelPager" runat="server" />
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server"><ContentPane><Template>
            <asp:Label ID="lbDelMSG" runat="server" /><br />
            <asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" OnClick="btnDel_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogSetting" runat="server"><ContentPane><Template>
                    <asp:Label ID="lbMailOver" runat="server" /> <asp:TextBox ID="textMailOverReq" runat="server" /><br />
                    <asp:Label ID="lbMailGrp" runat="server" /> <igl:WebDropDown ID="ddMailUserGrp" runat="server" /><br />
                    <asp:Label ID="lbMailGrpEvery" runat="server" /> <igl:WebDropDown ID="ddMailUserGrpIntvl" runat="server" /><br />
                    <asp:ImageButton ID="ImageButton1" runat="server" AlternateText="Save" OnClick="btnSettingSave_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHours" runat="server"><ContentPane><Template>
                    <asp:Label ID="Label2" runat="server" Text="Monday" />
                    <asp:Label ID="Label3" runat="server" Text="Open" /> <igi:WebDateTimeEdit ID="tMonOpen" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" />
                    <asp:Label ID="Label4" runat="server" Text="Close" /> <igi:WebDateTimeEdit ID="tMonClose" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" /><br />
                    <asp:Label ID="Label5" runat="server" Text="Tuesday" />
                    <asp:Label ID="Label6" runat="server" Text="Open" /> <igi:WebDateTimeEdit ID="tTueOpen" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" />
                    <asp:Label ID="Label7" runat="server" Text="Close" /> <igi:WebDateTimeEdit ID="tTueClose" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" /><br />
                    <asp:Label ID="Label8" runat="server" Text="Wednesday" />
                    <asp:Label ID="Label9" runat="server" Text="Open" /> <igi:WebDateTimeEdit ID="tWenOpen" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" />
                    <asp:Label ID="Label10" runat="server" Text="Close" /> <igi:WebDateTimeEdit ID="tWenClose" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" /><br />
                    <asp:Label ID="Label11" runat="server" Text="Thursday" />
                    <asp:Label ID="Label12" runat="server" Text="Open" /> <igi:WebDateTimeEdit ID="tThuOpen" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" />
                    <asp:Label ID="Label13" runat="server" Text="Close" /> <igi:WebDateTimeEdit ID="tThuClose" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" /><br />
                    <asp:Label ID="Label14" runat="server" Text="Friday" />
                    <asp:Label ID="Label15" runat="server" Text="Open" /> <igi:WebDateTimeEdit ID="tFriOpen" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" />
                    <asp:Label ID="Label16" runat="server" Text="Close" /> <igi:WebDateTimeEdit ID="tFriClose" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" /><br />
                    <asp:Label ID="Label17" runat="server" Text="Saturday" />
                    <asp:Label ID="Label18" runat="server" Text="Open" /> <igi:WebDateTimeEdit ID="tSatOpen" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" />
                    <asp:Label ID="Label19" runat="server" Text="Close" /> <igi:WebDateTimeEdit ID="tSatClose" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" /><br />
                    <asp:Label ID="Label20" runat="server" Text="Sunday" />
                    <asp:Label ID="Label21" runat="server" Text="Open" /> <igi:WebDateTimeEdit ID="tSunOpen" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" />
                    <asp:Label ID="Label22" runat="server" Text="Close" /> <igi:WebDateTimeEdit ID="tSunClose" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" /><br />
                    <asp:Label ID="lbHoursMsg" runat="server" /><br />
                    <asp:ImageButton ID="ImageButton2" runat="server" AlternateText="Save" OnClick="btnHoursSave_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogCP" runat="server"><ContentPane><Template>
                    <igg:WebDataGrid ID="dgCPList" runat="server" AutoGenerateColumns="false">
                        <Columns>
                            <igg:TemplateDataField Key="Edit"><ItemTemplate><asp:ImageButton ID="btnEditCPListPre" runat="server" AlternateText="Edit" CommandArgument='<%# Eval("sys_suspend_id") %>' OnClick="btnEditCPListPre_Clicked" /></ItemTemplate></igg:TemplateDataField>
                            <igg:BoundDataField Key="sys_suspend_begin" DataFieldName="sys_suspend_begin"><Header Text="From" /></igg:BoundDataField>
                            <igg:BoundDataField Key="sys_suspend_end" DataFieldName="sys_suspend_end"><Header Text="To" /></igg:BoundDataField>
                            <igg:TemplateDataField Key="Delete"><ItemTemplate><asp:ImageButton ID="btnSusDel" runat="server" AlternateText="Delete Period" CommandArgument='<%# Eval("sys_suspend_id") %>' OnClick="btnSusDel_Click" /></ItemTemplate></igg:TemplateDataField>
                        </Columns>
                    </igg:WebDataGrid>
                    <asp:ImageButton ID="btnCPAdd" runat="server" AlternateText="Add" OnClientClick="document.getElementById('textOP').value='Add';document.getElementById('dialogCPInfo').style.display='';return false;" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogCPInfo" runat="server"><ContentPane><Template>
                    <asp:Label ID="Label24" runat="server" Text="From" /> <ige:WebDatePicker ID="dateStart" runat="server" EditModeFormat="yyyy-MM-dd HH:mm" /><br />
                    <asp:Label ID="Label25" runat="server" Text="To" /> <ige:WebDatePicker ID="dateEnd" runat="server" EditModeFormat="yyyy-MM-dd HH:mm" /><br />
                    <asp:Label ID="lbCPMSG" runat="server" /><br />
                    <asp:ImageButton ID="ImageButton3" runat="server" AlternateText="Save" OnClick="btnCPSave_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="textOP" runat="server" />
            <asp:TextBox ID="textNameH" runat="server" />
            <asp:TextBox ID="CurSel" runat="server" />
            <asp:TextBox ID="textSiteIdH" runat="server" />
            <asp:TextBox ID="textCPSusIdH" runat="server" />
        </div>
        <ig:WebDialogWindow ID="dialogHidden" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    </form>
</body>
</html>
