<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_UGDept" %>
<%@ Register TagPrefix="igedit" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="iglist" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igtxt" Namespace="Infragistics.WebUI.WebDataInput" Assembly="Infragistics.WebUI.WebDataInput" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:HyperLink ID="hlAdd" runat="server" NavigateUrl="UGDeptInfo.aspx" Text="Add" />
        <asp:Label ID="lbCompany" runat="server" />
        <iglist:WebDropDown ID="ddCom" runat="server" OnValueChanged="ddCom_ValueChanged"></iglist:WebDropDown>
        <iggrid:WebDataGrid ID="dgWithoutCom" runat="server" AutoGenerateColumns="false">
            <Columns>
                <iggrid:TemplateDataField Key="Dept">
                    <Header Text="Department" />
                    <ItemTemplate><a href="<%# GetDeptUrl(Eval("sys_eclient_id")) %>"><%# Eval("sys_eclient_id") %></a></ItemTemplate>
                </iggrid:TemplateDataField>
                <iggrid:TemplateDataField Key="Hours">
                    <Header Text="Working Hours" />
                    <ItemTemplate><asp:ImageButton ID="btnEditWHPre" runat="server" AlternateText="Working Hours" CommandArgument='<%# Eval("sys_eclient_id") %>' OnClick="btnEditWHPre_Clicked" /></ItemTemplate>
                </iggrid:TemplateDataField>
                <iggrid:TemplateDataField Key="Closed">
                    <Header Text="Closed Periods" />
                    <ItemTemplate><asp:ImageButton ID="btnEditCPPre" runat="server" AlternateText="Closed Periods" CommandArgument='<%# Eval("sys_eclient_id") %>' OnClick="btnEditCPPre_Clicked" /></ItemTemplate>
                </iggrid:TemplateDataField>
                <iggrid:TemplateDataField Key="Delete">
                    <Header Text="" />
                    <ItemTemplate><a href="javascript:void(0)" onclick="document.getElementById('<%= textNameH.ClientID %>').value='<%# Eval("sys_eclient_id") %>';document.getElementById('<%= dialogDelConfirm.ClientID %>').style.display='';">Delete</a></ItemTemplate>
                </iggrid:TemplateDataField>
            </Columns>
        </iggrid:WebDataGrid>
        <iggrid:WebDataGrid ID="dgWithCom" runat="server" AutoGenerateColumns="false">
            <Columns>
                <iggrid:TemplateDataField Key="Dept">
                    <Header Text="Department" />
                    <ItemTemplate><a href="<%# GetDeptUrl(Eval("sys_eclient_id")) %>"><%# Eval("sys_eclient_id") %></a></ItemTemplate>
                </iggrid:TemplateDataField>
                <iggrid:TemplateDataField Key="Hours">
                    <Header Text="Working Hours" />
                    <ItemTemplate><asp:ImageButton ID="btnEditWHPre" runat="server" AlternateText="Working Hours" CommandArgument='<%# Eval("sys_eclient_id") %>' OnClick="btnEditWHPre_Clicked" /></ItemTemplate>
                </iggrid:TemplateDataField>
                <iggrid:TemplateDataField Key="Closed">
                    <Header Text="Closed Periods" />
                    <ItemTemplate><asp:ImageButton ID="btnEditCPPre" runat="server" AlternateText="Closed Periods" CommandArgument='<%# Eval("sys_eclient_id") %>' OnClick="btnEditCPPre_Clicked" /></ItemTemplate>
                </iggrid:TemplateDataField>
                <iggrid:TemplateDataField Key="Delete">
                    <Header Text="" />
                    <ItemTemplate><a href="javascript:void(0)" onclick="document.getElementById('<%= textNameH.ClientID %>').value='<%# Eval("sys_eclient_id") %>';document.getElementById('<%= dialogDelConfirm.ClientID %>').style.display='';">Delete</a></ItemTemplate>
                </iggrid:TemplateDataField>
            </Columns>
        </iggrid:WebDataGrid>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbDelMSG" runat="server" /><br />
            <asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" OnClick="btnDel_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHours" runat="server" WindowState="Hidden"><ContentPane><Template>
            Monday Open <igtxt:WebDateTimeEdit ID="tMonOpen" runat="server" EditModeFormat="HH:mm"></igtxt:WebDateTimeEdit>
            Close <igtxt:WebDateTimeEdit ID="tMonClose" runat="server" EditModeFormat="HH:mm"></igtxt:WebDateTimeEdit><br />
            Tuesday Open <igtxt:WebDateTimeEdit ID="tTueOpen" runat="server" EditModeFormat="HH:mm"></igtxt:WebDateTimeEdit>
            Close <igtxt:WebDateTimeEdit ID="tTueClose" runat="server" EditModeFormat="HH:mm"></igtxt:WebDateTimeEdit><br />
            Wednesday Open <igtxt:WebDateTimeEdit ID="tWenOpen" runat="server" EditModeFormat="HH:mm"></igtxt:WebDateTimeEdit>
            Close <igtxt:WebDateTimeEdit ID="tWenClose" runat="server" EditModeFormat="HH:mm"></igtxt:WebDateTimeEdit><br />
            Thursday Open <igtxt:WebDateTimeEdit ID="tThuOpen" runat="server" EditModeFormat="HH:mm"></igtxt:WebDateTimeEdit>
            Close <igtxt:WebDateTimeEdit ID="tThuClose" runat="server" EditModeFormat="HH:mm"></igtxt:WebDateTimeEdit><br />
            Friday Open <igtxt:WebDateTimeEdit ID="tFriOpen" runat="server" EditModeFormat="HH:mm"></igtxt:WebDateTimeEdit>
            Close <igtxt:WebDateTimeEdit ID="tFriClose" runat="server" EditModeFormat="HH:mm"></igtxt:WebDateTimeEdit><br />
            Saturday Open <igtxt:WebDateTimeEdit ID="tSatOpen" runat="server" EditModeFormat="HH:mm"></igtxt:WebDateTimeEdit>
            Close <igtxt:WebDateTimeEdit ID="tSatClose" runat="server" EditModeFormat="HH:mm"></igtxt:WebDateTimeEdit><br />
            Sunday Open <igtxt:WebDateTimeEdit ID="tSunOpen" runat="server" EditModeFormat="HH:mm"></igtxt:WebDateTimeEdit>
            Close <igtxt:WebDateTimeEdit ID="tSunClose" runat="server" EditModeFormat="HH:mm"></igtxt:WebDateTimeEdit><br />
            <asp:Label ID="lbHoursMsg" runat="server" /><br />
            <asp:ImageButton ID="btnHoursSave" runat="server" AlternateText="Save" OnClick="btnHoursSave_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogCP" runat="server" WindowState="Hidden"><ContentPane><Template>
            <iggrid:WebDataGrid ID="dgCPList" runat="server" AutoGenerateColumns="false">
                <Columns>
                    <iggrid:TemplateDataField Key="Edit">
                        <Header Text="" />
                        <ItemTemplate><asp:ImageButton ID="btnEditCPListPre" runat="server" AlternateText="Edit" CommandArgument='<%# Eval("sys_suspend_id") %>' OnClick="btnEditCPListPre_Clicked" /></ItemTemplate>
                    </iggrid:TemplateDataField>
                    <iggrid:BoundDataField Key="sys_suspend_begin" DataFieldName="sys_suspend_begin"><Header Text="From" /></iggrid:BoundDataField>
                    <iggrid:BoundDataField Key="sys_suspend_end" DataFieldName="sys_suspend_end"><Header Text="To" /></iggrid:BoundDataField>
                    <iggrid:TemplateDataField Key="Delete">
                        <Header Text="" />
                        <ItemTemplate><asp:ImageButton ID="btnSusDel" runat="server" AlternateText="Delete Period" CommandArgument='<%# Eval("sys_suspend_id") %>' OnClick="btnSusDel_Click" /></ItemTemplate>
                    </iggrid:TemplateDataField>
                </Columns>
            </iggrid:WebDataGrid>
            <input type="button" value="Add" onclick="document.getElementById('textOP').value='Add';document.getElementById('dialogCPInfo').style.display='';" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogCPInfo" runat="server" WindowState="Hidden"><ContentPane><Template>
            From <igedit:WebDatePicker ID="dateStart" runat="server" EditModeFormat="yyyy-MM-dd HH:mm"></igedit:WebDatePicker><br />
            To <igedit:WebDatePicker ID="dateEnd" runat="server" EditModeFormat="yyyy-MM-dd HH:mm"></igedit:WebDatePicker><br />
            <asp:Label ID="lbCPMSG" runat="server" /><br />
            <asp:ImageButton ID="btnCPSave" runat="server" AlternateText="Save" OnClick="btnCPSave_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="textDeptIdH" runat="server" />
            <asp:TextBox ID="textNameH" runat="server" />
            <asp:TextBox ID="textCPSusIdH" runat="server" />
            <asp:TextBox ID="textOP" runat="server" />
        </div>
    </form>
</body>
</html>
