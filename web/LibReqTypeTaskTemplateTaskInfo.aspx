<%@ Page Language="C#" AutoEventWireup="true" Inherits="TaskTemplateTaskInfo" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td>Type</td><td><asp:DropDownList ID="ddType" runat="server" /></td></tr>
            <tr><td>Assigned To</td><td><asp:DropDownList ID="ddUser" runat="server" /></td></tr>
            <tr><td>Priority</td><td><asp:TextBox ID="tbxPriority" runat="server" /></td></tr>
        </table>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:HyperLink ID="hlBack" runat="server" Text="Back" />
        <p><asp:Label ID="lbMsg" runat="server" ForeColor="Red" /></p>
    </form>
</body>
</html>
