<%@ Page Language="C#" AutoEventWireup="true" Inherits="LibChgReqTypeTaskTemplate" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.GridControls" TagPrefix="x0" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.LayoutControls" TagPrefix="x1" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <x0:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_schedule_id">
            <Columns>
                <x0:TemplateDataField Key="sys_action_id"><Header Text="Id" /><ItemTemplate><asp:HyperLink ID="hlTask" runat="server" NavigateUrl='<%# GetURL(DataBinder.Eval(Container, "DataItem.sys_action_id")) %>' Text='<%# DataBinder.Eval(Container, "DataItem.sys_action_id") %>' /></ItemTemplate></x0:TemplateDataField>
                <x0:BoundDataField Key="sys_actiontype_id" DataFieldName="sys_actiontype_id" />
                <x0:TemplateDataField Key="Depend"><Header Text="Depends On" /><ItemTemplate><asp:LinkButton ID="btnDepend" runat="server" OnClick="btnDependencyClick" CommandArgument='<%# DataBinder.Eval(Container, "DataItem.sys_action_id") %>' Text='<%# GetDependency(DataBinder.Eval(Container, "DataItem.sys_action_id")) %>' /></ItemTemplate></x0:TemplateDataField>
            </Columns>
        </x0:WebDataGrid>
        <x1:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden" />
        <x1:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden" />
        <x1:WebDialogWindow ID="dialogSelDepend" runat="server" WindowState="Hidden"><ContentPane><Template>
            <x0:WebDataGrid ID="dgTaskTemplateList" runat="server" AutoGenerateColumns="false" >
                <Columns>
                    <x0:BoundDataField Key="sys_action_id" DataFieldName="sys_action_id" />
                </Columns>
            </x0:WebDataGrid>
        </Template></ContentPane></x1:WebDialogWindow>
        <asp:Label ID="lbDelMSG" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <a href="<%= GetURL("") %>">Add</a>
        <div style="display:none">
            <asp:TextBox ID="textIDH" runat="server" />
        </div>
        <asp:ImageButton ID="btnDel" runat="server" OnClick="btnDel_Click" AlternateText="Delete" />
    </form>
</body>
</html>
