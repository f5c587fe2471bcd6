<%@ Page Language="C#" AutoEventWireup="true" Inherits="SchedulingTaskList" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <igg:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:TemplateDataField Key="sys_action_id">
                    <Header Text="ID" />
                    <ItemTemplate><a href='<%# GetURL(Eval("sys_action_id")) %>'><%# Eval("sys_action_id") %></a></ItemTemplate>
                </igg:TemplateDataField>
                <igg:BoundDataField DataFieldName="sys_actiontype_id" Key="sys_actiontype_id"><Header Text="Type" /></igg:BoundDataField>
                <igg:BoundDataField DataFieldName="actiondesc" Key="actiondesc"><Header Text="Description" /></igg:BoundDataField>
                <igg:TemplateDataField Key="Dependency">
                    <Header Text="Depends On" />
                    <ItemTemplate><asp:LinkButton ID="btnDependency" runat="server" CommandArgument='<%# Eval("sys_action_id") %>' Text='<%# GetDependency(Eval("sys_action_id")) %>' OnClick="btnDependencyClick" /></ItemTemplate>
                </igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        <asp:Label ID="lbDelMSG" runat="server" />
        <asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" OnClick="btnDel_Click" />
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogSelDepend" runat="server"><ContentPane><Template>
            <igg:WebDataGrid ID="dgTaskTemplateList" runat="server" AutoGenerateColumns="false">
                <Columns>
                    <igg:BoundDataField DataFieldName="sys_action_id" Key="sys_action_id"><Header Text="ID" /></igg:BoundDataField>
                </Columns>
            </igg:WebDataGrid>
        </Template></ContentPane></ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="textIDH" runat="server" />
        </div>
        <ig:WebDialogWindow ID="dialogHidden" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
    </form>
</body>
</html>
