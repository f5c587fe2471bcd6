<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserAbsenceApprover" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.GridControls" TagPrefix="x0" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <x0:WebDataGrid ID="dgUserList" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_username">
            <Columns>
                <x0:TemplateDataField Key="sys_username"><ItemTemplate><%# Eval("sys_username") %></ItemTemplate></x0:TemplateDataField>
                <x0:TemplateDataField Key="sys_forename"><Header Text="Forename" /><ItemTemplate><%# Eval("sys_forename") %></ItemTemplate></x0:TemplateDataField>
                <x0:TemplateDataField Key="sys_surname"><Header Text="Surname" /><ItemTemplate><%# Eval("sys_surname") %></ItemTemplate></x0:TemplateDataField>
            </Columns>
            <Behaviors><x0:Sorting /></Behaviors>
        </x0:WebDataGrid>
        <asp:Label ID="lbTTL" runat="server" />
    </form>
</body>
</html>
