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
                <x0:TemplateDataField Key="UnAssgnReq"><ItemTemplate><a href='<%# GetUnAssgnReqUrl(Eval("sys_analgroup")) %>'><%# Eval("UnAssgnReq") %></a></ItemTemplate></x0:TemplateDataField>
                <x0:TemplateDataField Key="AssgnReq"><ItemTemplate><a href='<%# GetAssgnReqUrl(Eval("sys_analgroup")) %>'><%# Eval("AssgnReq") %></a></ItemTemplate></x0:TemplateDataField>
                <x0:TemplateDataField Key="UnAssgnProblem"><Header Text="Unassigned Problems" /><ItemTemplate><a href='<%# GetUnAssgnProblemUrl(Eval("sys_analgroup")) %>'><%# Eval("UnAssgnProblem") %></a></ItemTemplate></x0:TemplateDataField>
                <x0:TemplateDataField Key="AssgnProblem"><Header Text="Assigned Problems" /><ItemTemplate><a href='<%# GetAssgnProblemUrl(Eval("sys_analgroup")) %>'><%# Eval("AssgnProblem") %></a></ItemTemplate></x0:TemplateDataField>
                <x0:TemplateDataField Key="UnAssgnChg"><Header Text="Unassigned Changes" /><ItemTemplate><a href='<%# GetUnAssgnChgUrl(Eval("sys_analgroup")) %>'><%# Eval("UnAssgnChg") %></a></ItemTemplate></x0:TemplateDataField>
                <x0:TemplateDataField Key="AssgnChg"><Header Text="Assigned Changes" /><ItemTemplate><a href='<%# GetAssgnChgUrl(Eval("sys_analgroup")) %>'><%# Eval("AssgnChg") %></a></ItemTemplate></x0:TemplateDataField>
            </Columns>
        </x0:WebDataGrid>
        <x0:WebDataGrid ID="dgGrpReq" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_analgroup">
            <Columns>
                <x0:BoundDataField Key="sys_analgroup" DataFieldName="sys_analgroup"><Header Text="Group" /></x0:BoundDataField>
                <x0:TemplateDataField Key="UnAssgnReq"><ItemTemplate><a href='<%# GetUnAssgnReqUrl(Eval("sys_analgroup")) %>'><%# Eval("UnAssgnReq") %></a></ItemTemplate></x0:TemplateDataField>
                <x0:TemplateDataField Key="AssgnReq"><ItemTemplate><a href='<%# GetAssgnReqUrl(Eval("sys_analgroup")) %>'><%# Eval("AssgnReq") %></a></ItemTemplate></x0:TemplateDataField>
                <x0:TemplateDataField Key="UnAssgnProblem"><Header Text="Unassigned Problems" /><ItemTemplate><a href='<%# GetUnAssgnProblemUrl(Eval("sys_analgroup")) %>'><%# Eval("UnAssgnProblem") %></a></ItemTemplate></x0:TemplateDataField>
                <x0:TemplateDataField Key="AssgnProblem"><Header Text="Assigned Problems" /><ItemTemplate><a href='<%# GetAssgnProblemUrl(Eval("sys_analgroup")) %>'><%# Eval("AssgnProblem") %></a></ItemTemplate></x0:TemplateDataField>
                <x0:TemplateDataField Key="UnAssgnChg"><Header Text="Unassigned Changes" /><ItemTemplate><a href='<%# GetUnAssgnChgUrl(Eval("sys_analgroup")) %>'><%# Eval("UnAssgnChg") %></a></ItemTemplate></x0:TemplateDataField>
                <x0:TemplateDataField Key="AssgnChg"><Header Text="Assigned Changes" /><ItemTemplate><a href='<%# GetAssgnChgUrl(Eval("sys_analgroup")) %>'><%# Eval("AssgnChg") %></a></ItemTemplate></x0:TemplateDataField>
            </Columns>
        </x0:WebDataGrid>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    </form>
</body>
</html>
