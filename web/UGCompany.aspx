<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_UGCompany" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.EditorControls" TagPrefix="x4" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.GridControls" TagPrefix="x0" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.LayoutControls" TagPrefix="x1" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.ListControls" TagPrefix="x2" %>
<%@ Register Assembly="Infragistics.WebUI.WebDataInput" Namespace="Infragistics.WebUI.WebDataInput" TagPrefix="x7" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:HyperLink ID="hlAdd" runat="server" NavigateUrl="UGCompanyInfo.aspx" Text="Add" />
        <x0:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_company_id">
            <Columns>
                <x0:TemplateDataField Key="sys_company_id"><ItemTemplate><a href='<%# GetCompanyUrl(Eval("sys_company_id")) %>'><%# Eval("sys_company_id") %></a></ItemTemplate></x0:TemplateDataField>
                <x0:TemplateDataField Key="Edit"><ItemTemplate><asp:ImageButton ID="btnEditWHPre" runat="server" AlternateText="Working Hours" OnClick="btnEditWHPre_Clicked" CommandArgument='<%# DataBinder.Eval(Container, "DataItem.sys_company_id") %>' /><asp:ImageButton ID="btnEditSettingPre" runat="server" AlternateText="Setting" OnClick="btnEditSettingPre_Clicked" CommandArgument='<%# DataBinder.Eval(Container, "DataItem.sys_company_id") %>' /><asp:ImageButton ID="btnEditCPPre" runat="server" AlternateText="Closed Periods" OnClick="btnEditCPPre_Clicked" CommandArgument='<%# DataBinder.Eval(Container, "DataItem.sys_company_id") %>' /><a href='<%# "UGCompanyMail.aspx?sys_company_id=" + HttpUtility.UrlEncode(Eval("sys_company_id").ToString()) %>'>Mail</a></ItemTemplate></x0:TemplateDataField>
                <x0:TemplateDataField Key="Delete"><Header Text="" /><ItemTemplate><a href="javascript:void(0)" onclick="document.getElementById('<%= textNameH.ClientID %>').value='<%# Eval("sys_company_id") %>';document.getElementById('<%= dialogDelConfirm.ClientID %>').style.display='';">Delete</a></ItemTemplate></x0:TemplateDataField>
            </Columns>
        </x0:WebDataGrid>
        <x1:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbDelMSG" runat="server" /><br />
            <asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" OnClick="btnDel_Click" />
        </Template></ContentPane></x1:WebDialogWindow>
        <x1:WebDialogWindow ID="dialogSetting" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbMailOver" runat="server" /> <asp:TextBox ID="textMailOverReq" runat="server" /><br />
            <asp:Label ID="lbMailGrp" runat="server" /> <x2:WebDropDown ID="ddMailUserGrp" runat="server" /><br />
            <asp:Label ID="lbMailGrpEvery" runat="server" /> <x2:WebDropDown ID="ddMailUserGrpIntvl" runat="server" /><br />
            <asp:ImageButton ID="ImageButton1" runat="server" AlternateText="Save" OnClick="btnSettingSave_Click" />
        </Template></ContentPane></x1:WebDialogWindow>
        <x1:WebDialogWindow ID="dialogHours" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="Label2" runat="server" Text="Monday" />
            <asp:Label ID="Label3" runat="server" Text="Open" /> <x7:WebDateTimeEdit ID="tMonOpen" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" />
            <asp:Label ID="Label4" runat="server" Text="Close" /> <x7:WebDateTimeEdit ID="tMonClose" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" /><br />
            <asp:Label ID="Label5" runat="server" Text="Tuesday" />
            <asp:Label ID="Label6" runat="server" Text="Open" /> <x7:WebDateTimeEdit ID="tTueOpen" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" />
            <asp:Label ID="Label7" runat="server" Text="Close" /> <x7:WebDateTimeEdit ID="tTueClose" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" /><br />
            <asp:Label ID="Label8" runat="server" Text="Wednesday" />
            <asp:Label ID="Label9" runat="server" Text="Open" /> <x7:WebDateTimeEdit ID="tWenOpen" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" />
            <asp:Label ID="Label10" runat="server" Text="Close" /> <x7:WebDateTimeEdit ID="tWenClose" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" /><br />
            <asp:Label ID="Label11" runat="server" Text="Thursday" />
            <asp:Label ID="Label12" runat="server" Text="Open" /> <x7:WebDateTimeEdit ID="tThuOpen" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" />
            <asp:Label ID="Label13" runat="server" Text="Close" /> <x7:WebDateTimeEdit ID="tThuClose" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" /><br />
            <asp:Label ID="Label14" runat="server" Text="Friday" />
            <asp:Label ID="Label15" runat="server" Text="Open" /> <x7:WebDateTimeEdit ID="tFriOpen" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" />
            <asp:Label ID="Label16" runat="server" Text="Close" /> <x7:WebDateTimeEdit ID="tFriClose" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" /><br />
            <asp:Label ID="Label17" runat="server" Text="Saturday" />
            <asp:Label ID="Label18" runat="server" Text="Open" /> <x7:WebDateTimeEdit ID="tSatOpen" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" />
            <asp:Label ID="Label19" runat="server" Text="Close" /> <x7:WebDateTimeEdit ID="tSatClose" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" /><br />
            <asp:Label ID="Label20" runat="server" Text="Sunday" />
            <asp:Label ID="Label21" runat="server" Text="Open" /> <x7:WebDateTimeEdit ID="tSunOpen" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" />
            <asp:Label ID="Label22" runat="server" Text="Close" /> <x7:WebDateTimeEdit ID="tSunClose" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" /><br />
            <asp:Label ID="lbHoursMsg" runat="server" /><br />
            <asp:ImageButton ID="ImageButton2" runat="server" AlternateText="Save" OnClick="btnHoursSave_Click" />
        </Template></ContentPane></x1:WebDialogWindow>
        <x1:WebDialogWindow ID="dialogCP" runat="server" WindowState="Hidden"><ContentPane><Template>
            <x0:WebDataGrid ID="dgCPList" runat="server" AutoGenerateColumns="false">
                <Columns>
                    <x0:TemplateDataField Key="Edit"><ItemTemplate><asp:ImageButton ID="btnEditCPListPre" runat="server" AlternateText="Edit" CommandArgument='<%# Eval("sys_suspend_id") %>' OnClick="btnEditCPListPre_Clicked" /></ItemTemplate></x0:TemplateDataField>
                    <x0:BoundDataField Key="sys_suspend_begin" DataFieldName="sys_suspend_begin"><Header Text="From" /></x0:BoundDataField>
                    <x0:BoundDataField Key="sys_suspend_end" DataFieldName="sys_suspend_end"><Header Text="To" /></x0:BoundDataField>
                    <x0:TemplateDataField Key="Delete"><ItemTemplate><asp:ImageButton ID="btnSusDel" runat="server" AlternateText="Delete Period" CommandArgument='<%# Eval("sys_suspend_id") %>' OnClick="btnSusDel_Click" /></ItemTemplate></x0:TemplateDataField>
                </Columns>
            </x0:WebDataGrid>
            <asp:ImageButton ID="btnCPAdd" runat="server" AlternateText="Add" OnClientClick="document.getElementById('textOP').value='Add';document.getElementById('dialogCPInfo').style.display='';return false;" />
        </Template></ContentPane></x1:WebDialogWindow>
        <x1:WebDialogWindow ID="dialogCPInfo" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="Label24" runat="server" Text="From" /> <x4:WebDatePicker ID="dateStart" runat="server" EditModeFormat="yyyy-MM-dd HH:mm" /><br />
            <asp:Label ID="Label25" runat="server" Text="To" /> <x4:WebDatePicker ID="dateEnd" runat="server" EditModeFormat="yyyy-MM-dd HH:mm" /><br />
            <asp:Label ID="lbCPMSG" runat="server" /><br />
            <asp:ImageButton ID="ImageButton3" runat="server" AlternateText="Save" OnClick="btnCPSave_Click" />
        </Template></ContentPane></x1:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="textOP" runat="server" />
            <asp:TextBox ID="textNameH" runat="server" />
            <asp:TextBox ID="CurSel" runat="server" />
            <asp:TextBox ID="textComIdH" runat="server" />
            <asp:TextBox ID="textCPSusIdH" runat="server" />
        </div>
        <x1:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    </form>
</body>
</html>
