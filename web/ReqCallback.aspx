<%@ Page Language="C#" AutoEventWireup="true" Inherits="Analyst_ReqCallback" %>
<%@ Register TagPrefix="ig" Namespace="Infragistics.Web.UI.LayoutControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:HyperLink ID="hlNew" runat="server" Text="New Callback" />
        <igg:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:TemplateDataField Key="edit"><Header Text="" /><ItemTemplate><a href="<%# GetEditUrl(Eval("sys_callback_id")) %>">Edit</a></ItemTemplate></igg:TemplateDataField>
                <igg:BoundDataField Key="sys_request_id" DataFieldName="sys_request_id"><Header Text="Request" /></igg:BoundDataField>
                <igg:BoundDataField Key="sys_callback_datetime" DataFieldName="sys_callback_datetime"><Header Text="Date" /></igg:BoundDataField>
                <igg:BoundDataField Key="sys_username" DataFieldName="sys_username"><Header Text="User" /></igg:BoundDataField>
                <igg:BoundDataField Key="sys_callback_note" DataFieldName="sys_callback_note"><Header Text="Note" /></igg:BoundDataField>
                <igg:TemplateDataField Key="reminder"><Header Text="Reminder" /><ItemTemplate><%# GetStatus(Eval("sys_enablereminder")) %></ItemTemplate></igg:TemplateDataField>
                <igg:TemplateDataField Key="del"><Header Text="" /><ItemTemplate><a href="javascript:document.getElementById('textNameH').value='<%# Eval("sys_callback_id") %>';document.getElementById('btnDel').click();">Delete</a></ItemTemplate></igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" />
        <ig:WebDialogWindow ID="dialogHidden" runat="server" />
        <asp:TextBox ID="textNameH" runat="server" ClientIDMode="Static" style="display:none" />
        <asp:ImageButton ID="btnDel" runat="server" ClientIDMode="Static" OnClick="btnDel_Click" AlternateText="Delete" style="display:none;" />
    </form>
</body>
</html>
