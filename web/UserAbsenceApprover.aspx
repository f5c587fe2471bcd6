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
                <x0:BoundDataField Key="sys_username" DataFieldName="sys_username" />
                <x0:BoundDataField Key="sys_forename" DataFieldName="sys_forename"><Header Text="Forename" /></x0:BoundDataField>
                <x0:BoundDataField Key="sys_surname" DataFieldName="sys_surname"><Header Text="Surname" /></x0:BoundDataField>
            </Columns>
            <Behaviors><x0:Sorting /></Behaviors>
        </x0:WebDataGrid>
        <asp:Label ID="lbTTL" runat="server" />
    </form>
</body>
</html>
