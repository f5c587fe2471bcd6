<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserGrpQue" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.GridControls" TagPrefix="x0" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <x0:WebDataGrid ID="dgGrpRPC" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_analgroup">
            <Columns>
                <x0:BoundDataField Key="sys_analgroup" DataFieldName="sys_analgroup"><Header Text="Group" /></x0:BoundDataField>
                <x0:BoundDataField Key="UnAssgnReq" DataFieldName="UnAssgnReq" />
                <x0:BoundDataField Key="AssgnReq" DataFieldName="AssgnReq" />
                <x0:BoundDataField Key="UnAssgnProblem" DataFieldName="UnAssgnProblem"><Header Text="Unassigned Problems" /></x0:BoundDataField>
                <x0:BoundDataField Key="AssgnProblem" DataFieldName="AssgnProblem"><Header Text="Assigned Problems" /></x0:BoundDataField>
                <x0:BoundDataField Key="UnAssgnChg" DataFieldName="UnAssgnChg"><Header Text="Unassigned Changes" /></x0:BoundDataField>
                <x0:BoundDataField Key="AssgnChg" DataFieldName="AssgnChg"><Header Text="Assigned Changes" /></x0:BoundDataField>
            </Columns>
        </x0:WebDataGrid>
        <x0:WebDataGrid ID="dgGrpReq" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_analgroup">
            <Columns>
                <x0:BoundDataField Key="sys_analgroup" DataFieldName="sys_analgroup"><Header Text="Group" /></x0:BoundDataField>
                <x0:BoundDataField Key="UnAssgnReq" DataFieldName="UnAssgnReq" />
                <x0:BoundDataField Key="AssgnReq" DataFieldName="AssgnReq" />
                <x0:BoundDataField Key="UnAssgnProblem" DataFieldName="UnAssgnProblem"><Header Text="Unassigned Problems" /></x0:BoundDataField>
                <x0:BoundDataField Key="AssgnProblem" DataFieldName="AssgnProblem"><Header Text="Assigned Problems" /></x0:BoundDataField>
                <x0:BoundDataField Key="UnAssgnChg" DataFieldName="UnAssgnChg"><Header Text="Unassigned Changes" /></x0:BoundDataField>
                <x0:BoundDataField Key="AssgnChg" DataFieldName="AssgnChg"><Header Text="Assigned Changes" /></x0:BoundDataField>
            </Columns>
        </x0:WebDataGrid>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    </form>
</body>
</html>
