<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportScheduling" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igchart" Namespace="Infragistics.WebUI.UltraWebChart" Assembly="Infragistics.WebUI.UltraWebChart" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        Name <asp:TextBox ID="textName" runat="server" />
        Report <igl:WebDropDown ID="ddReportList" runat="server" OnValueChanged="ddReportList_ValueChanged" AutoPostBackFlags-ValueChanged="On" />
        <asp:CheckBox ID="chkPdf" runat="server" Text="Attach PDF" />
        <asp:CheckBox ID="chkCsv" runat="server" Text="Attach CSV" />
        <asp:ImageButton ID="btnUpdName" runat="server" ImageUrl="Application_Images/16x16/btnUpdName.png" AlternateText="Save" OnClick="btnUpdName_Click" />
        <asp:Label ID="lbMsg" runat="server" /><br />
        <igg:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_schedule_id">
            <Columns>
                <igg:TemplateDataField Key="sys_schedule_name">
                    <Header Text="Name" />
                    <ItemTemplate><asp:LinkButton ID="btnEditPre" runat="server" CommandArgument='<%# Eval("sys_schedule_id") %>' Text='<%# HttpUtility.HtmlEncode(Eval("sys_schedule_name")) %>' OnClick="btnEditPre_Click" /></ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="sys_report_id">
                    <Header Text="Report" />
                    <ItemTemplate><%# HttpUtility.HtmlEncode(GetReportInfo(Eval("sys_report_id"))) %></ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="sys_schedule_desc">
                    <Header Text="Schedule" />
                    <ItemTemplate><asp:LinkButton ID="btnScheduling" runat="server" CommandArgument='<%# Eval("sys_schedule_id") %>' Text='<%# HttpUtility.HtmlEncode(GetSchedule(Eval("sys_schedule_desc"))) %>' OnClick="btnSchedulingClick" /></ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="Email">
                    <Header Text="E-mail" />
                    <ItemTemplate><a href="<%# GetEmailURL(Eval("sys_schedule_id")) %>">Recipients</a></ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="Delete">
                    <Header Text="" />
                    <ItemTemplate><a href="#" onclick="document.getElementById('<%# textIDH.ClientID %>').value='<%# Eval("sys_schedule_id") %>';document.getElementById('<%# btnDel.ClientID %>').click();return false;">Delete</a></ItemTemplate>
                </igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        <asp:Label ID="lbDelMSG" runat="server" />
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"><ContentPane><Template><%= lbMsg.Text %></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogSchedule" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:RadioButton ID="radioDaily" runat="server" GroupName="grp" Text="Daily" />
            Every <ige:WebNumericEditor ID="nDaily" runat="server" /> days
            Daily at <ige:WebDateTimeEditor ID="timeDaily" runat="server" EditModeFormat="HH:mm" /><br />
            <asp:RadioButton ID="radioWeekly" runat="server" GroupName="grp" Text="Weekly" />
            Every <ige:WebNumericEditor ID="nWeekly" runat="server" /> weeks
            <asp:CheckBox ID="chkMon" runat="server" Text="Mon" />
            <asp:CheckBox ID="chkTue" runat="server" Text="Tue" />
            <asp:CheckBox ID="chkWed" runat="server" Text="Wed" />
            <asp:CheckBox ID="chkThu" runat="server" Text="Thu" />
            <asp:CheckBox ID="chkFri" runat="server" Text="Fri" />
            <asp:CheckBox ID="chkSat" runat="server" Text="Sat" />
            <asp:CheckBox ID="chkSun" runat="server" Text="Sun" />
            Weekly at <ige:WebDateTimeEditor ID="timeWeekly" runat="server" EditModeFormat="HH:mm" /><br />
            <asp:RadioButton ID="radioMonthly" runat="server" GroupName="grp" Text="Monthly" />
            On day <ige:WebNumericEditor ID="nMonthly" runat="server" /> of every month
            Monthly at <ige:WebDateTimeEditor ID="timeMonthly" runat="server" EditModeFormat="HH:mm" /><br />
            Starting <ige:WebDatePicker ID="dateFrom" runat="server" /><br />
            <asp:ImageButton ID="imgSaveSchedule" runat="server" ImageUrl="Application_Images/16x16/imgSaveSchedule.png" AlternateText="Save" OnClick="imgSaveSchedule_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogScheduleName" runat="server" WindowState="Hidden"><ContentPane><Template>
            Name <%= HttpUtility.HtmlEncode(textName.Text) %><br />
            <%= lbMsg.Text %>
        </Template></ContentPane></ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="textIDH" runat="server" />
            <asp:TextBox ID="textOPH" runat="server" Text="Add" />
            <asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/16x16/btnDel.png" AlternateText="Delete" OnClick="btnDel_Click" />
        </div>
    </form>
</body>
</html>
