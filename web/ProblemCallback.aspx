<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProblemCallback" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:HyperLink ID="hlNew" runat="server" Text="New Callback" />
        <iggrid:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_callback_id">
            <Columns>
                <iggrid:TemplateDataField Key="Edit">
                    <Header Text="" />
                    <ItemTemplate><a href="<%# GetEditUrl(Eval("sys_callback_id")) %>">Edit</a></ItemTemplate>
                </iggrid:TemplateDataField>
                <iggrid:BoundDataField Key="sys_problem_id" DataFieldName="sys_problem_id"><Header Text="Problem ID" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="sys_callback_datetime" DataFieldName="sys_callback_datetime"><Header Text="Callback" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="sys_username" DataFieldName="sys_username"><Header Text="User" /></iggrid:BoundDataField>
                <iggrid:TemplateDataField Key="Reminder">
                    <Header Text="Reminder" />
                    <ItemTemplate><%# GetStatus(Eval("sys_enablereminder")) %></ItemTemplate>
                </iggrid:TemplateDataField>
                <iggrid:BoundDataField Key="sys_callback_note" DataFieldName="sys_callback_note"><Header Text="Note" /></iggrid:BoundDataField>
                <iggrid:TemplateDataField Key="Delete">
                    <Header Text="" />
                    <ItemTemplate><a href="javascript:void(0)" onclick="document.getElementById('<%= textNameH.ClientID %>').value='<%# Eval("sys_callback_id") %>';document.getElementById('<%= btnDel.ClientID %>').click();">Delete</a></ItemTemplate>
                </iggrid:TemplateDataField>
            </Columns>
        </iggrid:WebDataGrid>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <div style="display:none"><asp:TextBox ID="textNameH" runat="server" />
            <asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" OnClick="btnDel_Click" /></div>
    </form>
</body>
</html>
